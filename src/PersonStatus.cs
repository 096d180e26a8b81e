/*
 * Per-person settings read by Person, plus damage handling: hp falls with each hit, and at zero or
 * below the person's machine switches to Death and GameManager is told. On destroy the person
 * leaves AIContainer.
 */
using UnityEngine;
using UnityEngine.UI;
public class PersonStatus : BaseStatus
{
    public bool hasShout = false;
    public States.Person person;
    public bool _haveGun = false;
    public int _courage;
    public int _hitRate = 60;
    public float _fireRange = 50f;
    public int frames = 10;
    public float sensingRange = 20;
    public AudioClip _shoutClip;
    public AudioClip _dieClip;

	void OnDestroy ()
	{
        States.AIContainer.Instance.RemovePerson(person);
	}

    public override void ApplyDamage(int damage, AS_BulletHiter.BodyRegion region, GameObject hiter)
    {
        // Hits after death return at once, so Dead is reached only once from here.
        if (hp <= 0)
            return;

        // Example: hp 200 and damage 250 leaves -50, which triggers Dead.
        hp -= damage;
        if (hp <= 0)
            Dead();

        base.ApplyDamage(damage, region, hiter);
    }

    public override void Dead()
    {
        person.TranslateState("Death");

        GameManager.instance.person = person;
        GameManager.instance.ShowFree();
    }

    void GameOver()
    {
        GameManager.instance.GameOver();
    }
}
