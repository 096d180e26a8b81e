/*
 * Defines a named state with empty start, update, over and event hooks for subclasses to override;
 * by default PostEvent answers an empty string.
 */
namespace States
{
    public class BaseState
    {
        //当前状态的名字
        protected string _name = string.Empty;
        public string name
        {
            get{ return _name;}
            set{ _name = value;}
        }
        //重载
        public virtual void StartState()
        {
        }
        public virtual void StateUpdate()
        {
        }
        public virtual void OverState()
        {
        }

        public virtual string PostEvent(StateEvent evt)
        {
            return string.Empty;
        }

        public BaseState GetState()
        {
            return this;
        }
    }
}
