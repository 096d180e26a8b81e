/*
 * Breakable prop that loses hp to damage; when hp reaches zero, it reports its score to
 * GameManager and is destroyed after DestroyTime. A trigger or contact hit either blows it up or
 * knocks it around with force and random torque, depending on CanExplosion. An explosion pushes
 * every rigidbody within ExplosionRange and deals ExplosionDamege to each BASE_Status found.
 */
using UnityEngine;

namespace Assets.Scripts.FPS
{
    public class DestructibleObject : BaseStatus
    {
        public bool CanExplosion = false;
        public float ExplosionRange = 2;
        public int ExplosionDamege = 500;
        public float Power = 10.0F;
        public int kickPower = 100;
        Rigidbody rgd;

        void Awake()
        {
            rgd = GetComponent<Rigidbody>();
        }
        public override void ApplyDamage(int damage, AS_BulletHiter.BodyRegion region, GameObject hiter)
        {
            // Ignoring hits once hp is at or below zero keeps Dead from running twice.
            if (hp <= 0) return;
            hp -= damage;
            if (hp <= 0)
            {
                Dead();
            }
        }

        public override void Dead()
        {
            base.Dead();
            if(CanExplosion) Explosion();
            Destroy(gameObject, DestroyTime);
            GameManager.instance.DestroyDestructibleObject(score);
        }

        public void OnHit(Transform transform)
        {
            if (CanExplosion)
                Explosion();
            else
                TakeAway(transform);
        }

        public void OnHit(ContactPoint[] contacts)
        {
            if (CanExplosion)
                Explosion();
            else
                TakeAway(contacts);
        }

        void TakeAway(Transform transform)
        {
            // Apply a sideways force to kick it a bit
            Vector3 v = (transform.forward + transform.right + transform.up) * kickPower;
            // Flipping y upward means the kick never pushes down; e.g. kickPower 100 on an
            // unrotated hitter gives (100, 100, 100).
            v.y = Mathf.Abs(v.y);
            rgd.AddForce(v);
            rgd.AddTorque(UnityEngine.Random.rotation.eulerAngles * kickPower);
        }

        void TakeAway(ContactPoint[] contacts)
        {
            // One force along each contact normal, so more contacts give a harder kick.
            foreach (ContactPoint contact in contacts)
            {
                // Apply a sideways force to kick it a bit
                Vector3 v = contact.normal * kickPower;
                rgd.AddForce(v);
                rgd.AddTorque(UnityEngine.Random.rotation.eulerAngles * kickPower);
            }
        }


        public void Explosion()
        {
            Collider[] cols = Physics.OverlapSphere(transform.position, ExplosionRange);
           
            for (int i = 0; i < cols.Length; i++)
            {
                Rigidbody rdb;
                if ((rdb = cols[i].GetComponent<Rigidbody>())!=null)
                {
                    
                    // The upwards modifier of 10 lifts the push; a body with several colliders in
                    // range is pushed and damaged once per collider.
                    rdb.AddExplosionForce(Power, transform.position, ExplosionRange, 10.0F);
                    
                }
                BASE_Status ba;
                if ((ba = cols[i].GetComponent<BASE_Status>()) != null)
                {
                    ba.ApplyDamage(ExplosionDamege, AS_BulletHiter.BodyRegion.Body);
                }
            }
        }

        void OnTriggerEnter(Collider other)
        {
            OnHit(other.transform);
        }
    }
}
