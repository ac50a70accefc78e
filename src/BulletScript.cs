/*
 * Moves a fired projectile each frame by weapon code: 0 slides the transform along x, 1 sets the
 * Rigidbody2D velocity along its rotated right axis, and 2 does the same at double speed for a
 * short burst. SetValues stores the settings, spawns two angled copies for weapon 1 and faces the
 * sprite the right way. Touching a player knocks them upward and removes the bullet.
 */
using UnityEngine;

public class BulletScript : MonoBehaviour {
    public int direction;
    public int weapon;
    public float bulletSpeed;
    public float frr;
    public float frrLimit = 0.08f;
    public float frrshots = 6;
    public bool imAshell;
    public GameObject shell;
    public SoundManager sManager;
    // Use this for initialization
    void Start () {
        imAshell = false;
        sManager = GameObject.Find("AudioManager").GetComponent<SoundManager>();
    }
	
	// Update is called once per frame
	void Update () {
        switch (weapon)
        {
            case 0:
                // Direction is a sign, so -1 moves left; scaling by deltaTime keeps the speed in
                // units per second.
                this.transform.position += new Vector3(direction * bulletSpeed * Time.deltaTime, 0, 0);
                break;
            case 1:
                this.GetComponent<Rigidbody2D>().velocity = direction * this.transform.TransformDirection(Vector3.right) * bulletSpeed;
                break;
            case 2:
                // Every frrLimit seconds one of frrshots is spent; with 0.08 and 6 that takes
                // about 0.48 s, after which the bullet is removed 2 s later.
                frr += Time.deltaTime;
                if(frr >= frrLimit)
                {
                    frrshots--;
                    frr = 0;
                    if (frrshots <= 0)
                    {
                        Destroy(this.gameObject, 2f);
                    }
                }
                this.GetComponent<Rigidbody2D>().velocity = direction * this.transform.TransformDirection(Vector3.right) * bulletSpeed * 2;
                break;
        }
    }
    //Destroys the bullet if it is offscreen. Will mostly be called if you miss.
    void OnBecameInvisible()
    {
        Destroy(this.gameObject);
    }
    //Sets the direction, weapon and speed of the bullet.
    public void SetValues(int dir, int equipedWeapon, float BulletSpeed)
    {
        bulletSpeed = BulletSpeed;
        direction = dir;
        // The values are stored before cloning so the two copies below start with the same weapon,
        // direction and speed.
        weapon = equipedWeapon;
        if (equipedWeapon == 1)
        {
            // The copies are turned 20 degrees up and down, mirrored by direction, and all three
            // bullets last 0.6 s.
            GameObject upperBullet = Instantiate(this.gameObject, this.gameObject.transform.position, transform.rotation * Quaternion.Euler(0, 0, direction * 20));
            GameObject lowerBullet = Instantiate(this.gameObject, this.gameObject.transform.position, transform.rotation * Quaternion.Euler(0, 0, -direction * 20));
            
            Destroy(this.gameObject, 0.6f);
            Destroy(upperBullet, 0.6f);
            Destroy(lowerBullet, 0.6f);
        }

        if(direction < 0)
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = true;
        }
        else
        {
            gameObject.GetComponent<SpriteRenderer>().flipX = false;
        }
    }

    private void rafaga()
    {

    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if(collision.gameObject.tag == "Player")
        {
            collision.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector3(0, 8, 0), ForceMode2D.Impulse);
            Destroy(this.gameObject);
        }
    }

}
