/*
 * Runs the same per-frame movement, facing, fire delay and hit handling as player one's script, on
 * its own fields with the 2 suffix. It differs in several ways: it plays no sounds, cycles and
 * draws only weapons 0 to 2, spawns muzzle effects at ShootSpot, and also reacts to a DeathPit
 * trigger. ammop2, healthp2, timeToShootLimit and the Weapons prefabs get no values here.
 */
using UnityEngine;

/// <summary>
/// Player two's copy of the controller, using the P2 axes, the up arrow and right shift to switch
/// weapon.
/// </summary>
public class PlayerScript2 : MonoBehaviour {

  public GameObject ShootSpot;
  public GameObject Hand;
  private Rigidbody2D rigibody;

  public Vector3 movement;

  public float xmov;
  public float ymov;

  public float movementSpeed;

  public float jumpValue;
  public float jumpDeaceleration;

  private bool jumping;
  /// <summary>
  /// A value of -1 passes the fire check and is never decremented, so it works as unlimited ammo.
  /// </summary>
  public int ammop2;

  public int healthp2;
  public int Livesp2 = 3;
  public bool dead2;

  public GameObject[] Weapons;
  public int equipedWeapon;

  public float ThrowableGravity;

  public Animator myAnim;

  public GameObject shootExplosion;

  /// <summary>
  /// Counts up only while a shot is pending; 0.4 seconds must pass between the latch and the shot.
  /// </summary>
  private float fireRate;
  private float fireRateLimit;

  private bool facedLeft = true;
  public bool DelayMovement = false;

  public float timeToShoot;
  public float timeToShootLimit;

  private bool shoted;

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
  }

  // Update is called once per frame
  void Update() {
    // An exact zero vertical speed marks the body as grounded; any other value, rising or falling,
    // counts as jumping.
    if (rigibody.velocity.y == 0) {
      jumping = false;
      myAnim.SetBool("Jumping", false);
    }
    else
    {
      Debug.Log("JUMP");
      jumping = true;
      myAnim.SetBool("Jumping", true);
    }
    // While DelayMovement is set, xmov keeps its last value, so the body carries on at that speed.
    if (!DelayMovement) {
      // Past either viewport edge, only input heading back into view moves the body. Left of the
      // view (x below 0), a P2 axis of -1 gives 0 and +1 gives 12.
      Vector2 v = Camera.main.WorldToViewportPoint(this.transform.position);

      if (v.x < -0.0f)
      {
          xmov = 0;
          if (Input.GetAxis("P2_horizontal") > 0)
          {
              xmov = Input.GetAxis("P2_horizontal") * movementSpeed;
          }
      }
      else if (v.x > 1f)
      {
          xmov = 0;
          if (Input.GetAxis("P2_horizontal") < 0)
          {
              xmov = Input.GetAxis("P2_horizontal") * movementSpeed;
          }
      }
      else
      {
          xmov = Input.GetAxis("P2_horizontal") * movementSpeed;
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
    if (xmov < 0) {
      facedLeft = true;
      GetComponent<SpriteRenderer>().flipX = true;
      Hand.gameObject.GetComponent<SpriteRenderer>().flipX = true;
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

    if (Input.GetKeyDown(KeyCode.UpArrow) && !jumping) {
      jumping = true;
      rigibody.AddForce(new Vector2(0, jumpValue));
    }

    // A press latches shoted only when ammo is positive or -1; the shot itself is released by the
    // timers below.
    if (Input.GetAxis("P2_action") != 0) {
      if (ammop2 > 0 || ammop2 == -1) {
        shoted = true;
      }
    }

    // Both gates must hold: timeToShoot must be at least timeToShootLimit, and then fireRate must
    // reach 0.4 seconds.
    if (shoted && timeToShoot >= timeToShootLimit) {
      fireRate += Time.deltaTime;
      if (fireRate >= fireRateLimit) {
        switch (equipedWeapon) {
          case 0:
          // Effects spawn at the muzzle point, which the facing code above has already moved to
          // the current side.
          GameObject shootEx = Instantiate(shootExplosion, ShootSpot.transform.position, Quaternion.Euler(-90, 0, 0));
          Destroy(shootEx, 0.5f);
          break;
          case 1:
          myAnim.SetTrigger("Throw");
          break;
          case 2:
          GameObject shootEx2 = Instantiate(shootExplosion, ShootSpot.transform.position, Quaternion.Euler(-90, 0, 0));
          Destroy(shootEx2, 0.5f);
          break;
        }
        if (equipedWeapon == 1) {
          myAnim.SetTrigger("Throw");
        }
        int direction;
        if (facedLeft)
          direction = -1;
        else
          direction = 1;

        // Resetting fireRate makes each later shot wait the full 0.4 seconds again.
        fireRate = 0f;

        Shoot(equipedWeapon, direction);
        shoted = false;
        if (ammop2 != -1) {
          ammop2--;
        }
      }
    }

    if (Input.GetKeyDown(KeyCode.RightShift)) {
      // Cycles 0, 1, 2 and back to 0, matching the three cases in Shoot.
      equipedWeapon = (equipedWeapon + 1) % 3;
    }

    movement.x = xmov;
    movement.y = ymov;

    rigibody.velocity = new Vector2(xmov, rigibody.velocity.y);
  }

  void OnCollisionEnter2D(Collision2D collision) {
    if (collision.gameObject.tag == "Player") {
      // The other player's collider is ignored for good after the first contact.
      Physics2D.IgnoreCollision(GetComponent<BoxCollider2D>(), collision.collider);
    }
    if (collision.gameObject.tag == "Grenade") {
      collision.gameObject.GetComponent<ThrowableScript>().Explode();
      Debug.Log("GRA");
      healthp2 -= 3;
      GetComponent<Rigidbody2D>().AddForce(Vector3.up * 10, ForceMode2D.Impulse);
    }
    if (collision.gameObject.tag == "Bullet") {
      Debug.Log("Bala");
      healthp2--;
      GetComponent<Rigidbody2D>().AddForce(Vector3.up * 7, ForceMode2D.Impulse);
    }
    // Runs after both hit cases above, where a bullet costs 1 health and a colliding grenade costs
    // 3.
    if (healthp2 <= 0) {
      dead2 = true;
    }
  }

  void OnTriggerEnter2D(Collider2D collision) {
    if (collision.gameObject.tag == "Ground") {
      BoxCollider2D[] colliders = collision.gameObject.GetComponents<BoxCollider2D>();
      // Same one-way test as player one. With the platform top at 0, a body rising from bottom -1
      // at speed 5 gets -5 < 1 and passes through. One falling from bottom 1 at speed -5 gets 5 <
      // 3, which is false, so it lands.
      if (colliders[0].bounds.max.y - rigibody.velocity.y < rigibody.GetComponent<Collider2D>().bounds.min.y + 2) {
        Physics2D.IgnoreCollision(colliders[0], rigibody.GetComponent<Collider2D>(), true);
      }
      else {
        Physics2D.IgnoreCollision(colliders[0], rigibody.GetComponent<Collider2D>(), false);
      }
    }
    if (collision.gameObject.tag == "pickup") {
      // The int overload excludes 3, so pickups give weapon 0, 1 or 2.
      equipedWeapon = Random.Range(0, 3);
      Destroy(collision.gameObject);
    }
    // Touching a DeathPit kills player two.
    if (collision.gameObject.tag == "DeathPit") {
      dead2 = true;
    }
    if (collision.gameObject.tag == "Grenade") {
      collision.gameObject.GetComponent<ThrowableScript>().Explode();
      Debug.Log("GRA");
      healthp2 -= 3;
      GetComponent<Rigidbody2D>().AddForce(Vector3.up * 10, ForceMode2D.Impulse);
    }
  }

  void Shoot(int weapon, int direction) {
    switch (weapon) {
      case 0:
       // Weapons needs at least three prefabs, indexed by weapon number.
       GameObject bullet = Instantiate(Weapons[weapon], ShootSpot.transform.position, transform.rotation);
       bullet.GetComponent<BulletScript>().SetValues(direction, 0, 20);
       break;
     case 1:
      GameObject throwable = Instantiate(Weapons[weapon], ShootSpot.transform.position, transform.rotation);
      // ThrowableScript turns these arguments into an impulse of (8 × direction, 15), and the
      // thrower gets an upward kick of 5.
      throwable.GetComponent<ThrowableScript>().SetValues(direction, 10, 0.5f, 0, 8f);
      rigibody.AddForce(Vector2.up * 5, ForceMode2D.Impulse);
      break;
    case 2:
      GameObject bullet2 = Instantiate(Weapons[weapon], ShootSpot.transform.position, transform.rotation);
      bullet2.GetComponent<BulletScript>().SetValues(direction, 1, 12);
      break;
    }
  }

  public void DelayMe(float delay)
  {
  }
}
