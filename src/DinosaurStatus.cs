using UnityEngine;

/// <summary>
/// A creature's health, senses, attack timing and sounds.
/// </summary>
public class DinosaurStatus : BaseStatus
{
    public bool _behited;
    public float _hearRange = 100;
    public float _attackRange = 5;
    public float _attackInternal = 2;
    /// <summary>
    /// Share of the attack clip after which the hit lands.
    /// </summary>
    public float _hurtTime = 0.5f;
    public float _timer;
    /// <summary>
    /// Attack clip numbers ("Attack" + number); entry 0 is never used, so at least two.
    /// </summary>
    public int[] _attack = { 1, 1 };
    public float sensingRange = 30;
    public bool isvisible;
    public AudioClip _idleClip;
    public AudioClip _attackClip;
    public AudioClip _shoutClip;
    public AudioClip _deathClip;
    public AudioClip _stepClip;
    public Material _normalMaterial;
    public Material _deathMaterial;

    /// <summary>
    /// A null hiter is the player's bullet. The killing hit goes to Dead instead of the state
    /// machine.
    /// </summary>
    public override void ApplyDamage(int damage, AS_BulletHiter.BodyRegion region, GameObject hiter)
    {
        if (hp <= 0)
            return;
        hp -= damage;
        if (hp <= 0)
        {
            Dead();
            return;
        }
        States.StateEvent evt = new States.StateEvent();
        evt.msg = States.EventType.EnemyBeHited;
        evt.obj = hiter;
        GetComponent<States.Animal>().PostEvent(evt);
    }

    public override void Dead()
    {
        GetComponent<States.Animal>().TranslateState("Death");
        GameManager.instance.KillEnemy(score);
    }

    public void ChangeMaterial(bool normal)
    {
        foreach (Renderer renderer in GetComponentsInChildren<Renderer>())
            renderer.material = normal ? _normalMaterial : _deathMaterial;
    }

    void OnBecameVisible()
    {
        isvisible = true;
    }

    void OnBecameInvisible()
    {
        isvisible = false;
    }
}
