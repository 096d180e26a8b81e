/*
 * Animates a menu sniper. Every ShootTime seconds since the level loaded, Update plays an attack
 * animation, choosing standing or kneeling at random. Bolt plays the reload clip, and
 * ShowShootParticle spawns a muzzle effect with sound.
 */
using UnityEngine;

namespace Assets.Scripts.SWAT
{
    public class MainMenuSniper : MonoBehaviour
{
	///--Shoot--
	public Transform ShootParticle;  
	public Transform ShootParticlePosition; 
	private Animation mAnimation;  
	private float LastShootTime;
	private AudioSource mAudioSource; 
	private string IdleAnimtationStr = "Idle"; 
    private string BoltAnimtationStr = "Add";
	private string StandAttackAnimtationStr = "Attack01"; 
	private string KneelAttackAnimtationStr = "Attack02"; 
	[Range(5f,1000f)]
	public float ShootTime = 10f;
	
    #region Function

    private void Awake()
    {
        mAnimation = GetComponent<Animation>();
        mAudioSource = GetComponent<AudioSource>();
        LastShootTime = 0;
    }

    public void Bolt()
    {
        mAnimation.Play(BoltAnimtationStr);
        // Idle is queued to fade in over 1 second after the bolt clip.
        mAnimation.CrossFadeQueued(IdleAnimtationStr,1f);

    }
    private void Update()
    {
        // LastShootTime starts at 0, so the first shot comes once ShootTime seconds of the level
        // have passed.
        if (Time.timeSinceLevelLoad - LastShootTime > ShootTime)
        {
            LastShootTime = Time.timeSinceLevelLoad;
            Shoot();
        }
    }

    private void Shoot()
    {
        // Integer Random.Range(0, 2) returns 0 or 1, an even choice between the two clips.
        mAnimation.CrossFade(Random.Range(0, 2) == 0 ? StandAttackAnimtationStr : KneelAttackAnimtationStr, 0.2f);
    }
    /// <summary>
    /// show shoot particle
    /// </summary>
    public void ShowShootParticle()
    {
        Transform mShootParticle = Instantiate(ShootParticle, ShootParticlePosition.position,
           ShootParticlePosition.rotation) as Transform;
        mShootParticle.parent = ShootParticlePosition;
        mShootParticle.transform.localPosition = Vector3.zero;
        mAudioSource.Play();
    }
    /// <summary>
    /// hide shoot particle
    /// </summary>
    public void HideShootParticle()
    {

    }
    #endregion
}
}
