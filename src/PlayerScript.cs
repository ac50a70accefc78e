/*
 * Drives player one's fighter each frame. It reads the P1 axes and the W and Q keys, keeps the
 * fighter inside the camera's horizontal view, and turns the sprite, hand and muzzle to face the
 * last movement. It fires the equipped weapon through Shoot once a fire-rate delay has passed.
 * Physics callbacks apply damage from grenades and bullets, let ground platforms be passed from
 * below and swap weapons on pickups. ammop1, healthp1, timeToShootLimit and the Weapons prefabs
 * get no values here; sounds come from the SoundManager on the object named AudioManager, which
 * Start looks up.
 */
using UnityEngine;

public class PlayerScript : MonoBehaviour {
  public GameObject Hand;
  public GameObject ShootSpot;
  private Rigidbody2D rigibody;

  public Vector3 movement;

  public float xmov;
  public float ymov;

  public float movementSpeed;

  public float jumpValue;
  public float jumpDeaceleration;

  private bool jumping;
  /// <summary>
  /// A value of -1 passes the fire check and is never decremented, so it works as unlimited ammo; a
  /// positive value allows that many shots.
  /// </summary>
  public int ammop1;

  public int healthp1;
  public int Livesp1 = 3;
  public bool dead1;

  public GameObject[] Weapons;
  public int equipedWeapon;

  public float ThrowableGravity;

  public Animator myAnim;

  public GameObject shootExplosion;

  /// <summary>
  /// Seconds accumulated while a shot is pending; the shot fires once this reaches fireRateLimit,
  /// which Start sets to 0.4.
  /// </summary>
  private float fireRate;
  private float fireRateLimit;

  private bool facedLeft = true;
  public bool DelayMovement = false;

  /// <summary>
  /// The fire code below runs only while timeToShoot is at least timeToShootLimit.
  /// </summary>
  public float timeToShoot;
  public float timeToShootLimit;

  private bool shoted;

  public SoundManager sManager;

  // Use this for initialization
  void Start() {
    equipedWeapon = 0;
    movementSpeed = 12f;

    rigibody = GetComponent<Rigidbody2D>();
    jumpValue = 1300f;
    jumpDeaceleration = 2f;
    ThrowableGravity = 3f;
    fireRate = 0f;
    fireRateLimit = 0.4f;
    timeToShoot = 0f;
    sManager  = GameObject.Find("AudioManager").GetComponent<SoundManager>();
  }

  // Update is called once per frame
  void Update() {
    // Only an exact zero vertical speed counts as grounded, so any rising or falling motion blocks
    // a new jump.
    if (rigibody.velocity.y == 0) {
      jumping = false;
      myAnim.SetBool("Jumping", false);
    }
    else {
      jumping = true;
      myAnim.SetBool("Jumping", true);
    }
    // While DelayMovement is true, xmov is not recomputed, so the body keeps moving at its last
    // horizontal speed.
    if (!DelayMovement) {
      // Viewport x runs from 0 to 1 across the main camera. Past either edge, only input pointing
      // back into view is accepted: at x = 1.1 an axis of 0.5 gives 0, while -0.5 gives -6.
      Vector2 v = Camera.main.WorldToViewportPoint(this.transform.position);

      if (v.x < -0.0f)
      {
          xmov = 0;
          if (Input.GetAxis("P1_horizontal") > 0)
          {
              xmov = Input.GetAxis("P1_horizontal") * movementSpeed;
          }
      }
      else if (v.x > 1f)
      {
          xmov = 0;
          if (Input.GetAxis("P1_horizontal") < 0)
          {
              xmov = Input.GetAxis("P1_horizontal") * movementSpeed;
          }
      }
      else
      {
          xmov = Input.GetAxis("P1_horizontal") * movementSpeed;
      }
    }

    if (xmov < 0 || xmov > 0) {
      myAnim.SetBool("Walk", true);
      myAnim.SetBool("Idle", false);
    }
    else {
      myAnim.SetBool("Walk", false);
      myAnim.SetBool("Idle", true);
    }
    // Moving left sets facedLeft, which the shot below turns into direction -1.
    if (xmov < 0) {
      facedLeft = true;
      GetComponent<SpriteRenderer>().flipX = true;
      Hand.gameObject.GetComponent<SpriteRenderer>().flipX = true;
      // Hand and muzzle offsets are mirrored for each side so that projectiles spawn in front of
      // the sprite.
      Hand.transform.localPosition = new Vector3(-0.165f, -0.07f, 0);
      ShootSpot.transform.localPosition = new Vector3(-0.195f, -0.09f, 0);
    }
    else if (xmov > 0) {
      facedLeft = false;
      GetComponent<SpriteRenderer>().flipX = false;
      Hand.gameObject.GetComponent<SpriteRenderer>().flipX = false;
      Hand.transform.localPosition = new Vector3(0.14f, -0.07f, 0);
      ShootSpot.transform.localPosition = new Vector3(0.25f, -0.09f, 0);
    }

    // jumpValue is applied as an ordinary force for a single frame, not as an impulse.
    if (Input.GetKeyDown(KeyCode.W) && !jumping) {
      rigibody.AddForce(new Vector2(0, jumpValue));
      sManager.Sounds[5].Play(sManager.aSource);
    }

    // A press only latches shoted, and only when there is ammo; the shot itself waits for the
    // timers below.
    if (Input.GetAxis("P1_action") != 0)
    {
        if (ammop1 > 0 || ammop1 == -1)
        {
            shoted = true;
        }
    }

    // fireRate grows only while a shot is pending, so each shot waits about 0.4 seconds after it
    // is latched, which is roughly 24 frames at 60 frames per second.
    if (shoted && timeToShoot >= timeToShootLimit) {
      fireRate += Time.deltaTime;
      if (fireRate >= fireRateLimit) {
        // This switch only plays muzzle effects and sounds; weapon 3 has no case here and fires
        // without them.
        switch (equipedWeapon) {
          case 0:
            sManager.Sounds[1].Play(sManager.aSource);
            GameObject shootEx = Instantiate(shootExplosion, Hand.transform.position, Quaternion.Euler(-90, 0, 0));
            Destroy(shootEx, 0.5f);
          break;
          case 1:
            myAnim.SetTrigger("Throw");
          break;
          case 2:
            sManager.Sounds[2].Play(sManager.aSource);
            GameObject shootEx2 = Instantiate(shootExplosion, Hand.transform.position, Quaternion.Euler(-90, 0, 0));
            Destroy(shootEx2, 0.5f);
          break;
        }
        if (equipedWeapon == 1) {
          myAnim.SetTrigger("Throw");
        }
        // Passed to Shoot; ThrowableScript multiplies its throw force by this value.
        int direction;
        if (facedLeft)
          direction = -1;
        else
          direction = 1;

        fireRate = 0f;
        Shoot(equipedWeapon, direction);
        shoted = false;
        if (ammop1 != -1) {
          ammop1--;
        }
      }
    }

    if (Input.GetKeyDown(KeyCode.Q)) {
      // Wraps after the last of the four weapons that Shoot handles.
      equipedWeapon = (equipedWeapon + 1) % 4;
    }

    movement.x = xmov;
    movement.y = ymov;

    // Only x is overwritten each frame; y is left to gravity and the jump force.
    rigibody.velocity = new Vector2(xmov, rigibody.velocity.y);
  }

  void OnCollisionEnter2D(Collision2D collision) {
    // Ignoring the other player's collider lets the two fighters pass through each other from
    // their first contact on.
    if (collision.gameObject.tag == "Player") {
      Physics2D.IgnoreCollision(GetComponent<BoxCollider2D>(), collision.collider);
    }
    // A grenade that touches the body explodes at once and costs 3 health plus an upward impulse
    // of 10; a bullet costs 1 health with an impulse of 7.
    if (collision.gameObject.tag == "Grenade") {
      collision.gameObject.GetComponent<ThrowableScript>().Explode();
      Debug.Log("GRA");
      healthp1 -= 3;
      GetComponent<Rigidbody2D>().AddForce(Vector3.up * 10, ForceMode2D.Impulse);
    }
    if (collision.gameObject.tag == "Bullet") {
      Debug.Log("Bala");
      sManager.Sounds[4].Play(sManager.aSource);
      healthp1--;
      GetComponent<Rigidbody2D>().AddForce(Vector3.up * 7, ForceMode2D.Impulse);
    }
    // Runs after both hit cases above, so a hit that takes health to zero or below marks the
    // player dead in the same call.
    if (healthp1 <= 0) {
      dead1 = true;
    }
  }

  void OnTriggerEnter2D(Collider2D collision) {
    // One-way platform: contact with the platform's first BoxCollider2D is switched off while its
    // top minus the vertical speed is below the player's bottom plus 2. With the top at 0, a
    // player rising from bottom -1 at speed 5 gets -5 < 1 and passes through. A player falling
    // onto it from bottom 1 at speed -5 gets 5 < 3, which fails, so it lands.
    if (collision.gameObject.tag == "Ground") {
      BoxCollider2D[] colliders = collision.gameObject.GetComponents<BoxCollider2D>();
      if (colliders[0].bounds.max.y - rigibody.velocity.y < rigibody.GetComponent<Collider2D>().bounds.min.y + 2) {
        Physics2D.IgnoreCollision(colliders[0], rigibody.GetComponent<Collider2D>(), true);
      }
      else {
        Physics2D.IgnoreCollision(colliders[0], rigibody.GetComponent<Collider2D>(), false);
      }
    }
    if (collision.gameObject.tag == "pickup") {
      // The int overload excludes its upper bound, so weapon 0, 1, 2 or 3 can be drawn, including
      // the one already held.
      equipedWeapon = Random.Range(0, 4);
      Destroy(collision.gameObject);
    }
    if (collision.gameObject.tag == "Grenade") {
      collision.gameObject.GetComponent<ThrowableScript>().Explode();
      Debug.Log("GRA");
      healthp1 -= 3;
      GetComponent<Rigidbody2D>().AddForce(Vector3.up * 10, ForceMode2D.Impulse);
    }
  }

  void Shoot(int weapon, int direction) {
    switch (weapon) {
      case 0:
       // Every case indexes Weapons by the weapon number, so the array needs four prefabs in that
       // order.
       GameObject bullet = Instantiate(Weapons[weapon], ShootSpot.transform.position, transform.rotation);
       bullet.GetComponent<BulletScript>().SetValues(direction, 0, 20);
       break;
     case 1:
      GameObject throwable = Instantiate(Weapons[weapon], ShootSpot.transform.position, transform.rotation);
      // The arguments are direction, gravity scale 10, mass 0.5, throwable type 0 (the timed case
      // in ThrowableScript) and throw force 8. ThrowableScript turns these into an impulse of (8 ×
      // direction, 15).
      throwable.GetComponent<ThrowableScript>().SetValues(direction, 10, 0.5f, 0, 8f);
      // Throwing also gives the thrower an upward impulse of 5.
      rigibody.AddForce(Vector2.up * 5, ForceMode2D.Impulse);
      break;
    case 2:
      GameObject bullet2 = Instantiate(Weapons[weapon], ShootSpot.transform.position, transform.rotation);
      bullet2.GetComponent<BulletScript>().SetValues(direction, 1, 12);
      break;
     case 3:
        GameObject bullet3 = Instantiate(Weapons[weapon], ShootSpot.transform.position, transform.rotation);
        bullet3.GetComponent<BulletScript>().SetValues(direction, 2, 0);
        break;
    }
  }

  public void DelayMe(float delay)
  {
  }
}
