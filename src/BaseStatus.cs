/*
 * Holds per-creature health and tuning values; Start copies the starting hp into totalhp, and
 * ApplyDamage and Dead are empty hooks for subclasses to override.
 */
using UnityEngine;

public class BaseStatus : MonoBehaviour
{
    //血量相关设置
    protected int totalhp;//总血量
    public float DestroyTime = 3.0f;
    public int hp = 200;
    public int score = 10;
    public float _walkSpeed;
    public float _runSpeed;
    public int _damage;

    void Start()
    {
        totalhp = hp;
    }
    public virtual void ApplyDamage(int damage,AS_BulletHiter.BodyRegion region,GameObject hiter)
    {
    }
    public virtual void Dead()
    {
    }
}
