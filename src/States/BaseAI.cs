/*
 * Base for AI creatures: Awake builds the state machine and caches the Animation, AudioSource and
 * NavController, and Start enters _startState, so subclasses must register their states during
 * Awake.
 */
using UnityEngine;

namespace States
{
    public class BaseAI : MonoBehaviour
    {
        protected Animation _animation;
        protected AudioSource _audioSource;
        public NavController _interaction;
        protected AIFSM _fsm;
        public int _thinkTime;
        public string _startState = string.Empty;

        protected virtual void Awake()
        {
            _fsm = new AIFSM();
            _animation = GetComponent<Animation>();
            _animation.wrapMode = WrapMode.Default;
            _audioSource = GetComponent<AudioSource>();
            // Volume comes from the saved Sound preference and defaults to 1.
            _audioSource.volume = PlayerPrefs.GetFloat("Sound", 1);
            _interaction = GetComponent<NavController>();
        }
        protected void Start()
        {
            Init(_startState);
        }
        protected void Init(string stateName)
        {
            _fsm.TranslateState(stateName);
        }
    }

}
