/*
 * Aims the held weapon at the cursor and fires bullets while the left button is held, on the
 * owning client only. FixedUpdate sets the sound volume from the Language manager and rotates the
 * sprite toward the cursor. It also flips and offsets the sprite for the left or right side and
 * runs a cooldown that gates each networked bullet. OnPhotonSerializeView sends the flip state so
 * other clients draw the weapon the same way.
 */
using UnityEngine;

public class WeaponScript : MonoBehaviour {
    private PhotonView view;
    private Camera cam;
    public float fire_rate = 1;
    public float fire_rate1 = 1;
    public Color projectille_color = Color.white;
    public AudioSource weapon_projectille_sound;
    public AudioClip sound1;
    public AudioClip sound2;
    public AudioClip sound3;
    public GameObject currentweapon;
    public GameObject projectile_sprite;
    private PlayerScript player;

    void Awake() {
        view = this.GetComponent<PhotonView>();
        cam = Camera.main;
        player = GetComponentInParent<PlayerScript>();
        weapon_projectille_sound = this.GetComponent<AudioSource>();
    }
    void FixedUpdate() {
     Language language = GameObject.Find("Language_manager").GetComponent<Language>();
       weapon_projectille_sound.volume = language.Sintensity;

        if (view.isMine) {
        
            Vector3 mousePos = Input.mousePosition;
            mousePos.z = 20;
            Vector3 objectPos = cam.ScreenToWorldPoint(mousePos);
            float AngleRad = Mathf.Atan2(objectPos.y - transform.position.y, objectPos.x - transform.position.x);
            float angle = (180 / Mathf.PI) * AngleRad;
            Vector3 rightOffset = new Vector3(0.0417f, 0.1277f, 0);
            Vector3 leftOffset = new Vector3(-0.0417f, 0.1277f, 0);
            // Angles strictly between -90 and 90 count as facing right; all others flip the sprite
            // vertically, so the rotated gun is not drawn upside down, and use the mirrored left
            // offset.
            if (angle < 90 && angle > -90) {
                GetComponent<SpriteRenderer>().flipY = false;
                transform.rotation = Quaternion.Euler(0, 0, angle);
                transform.localPosition = rightOffset;
            } else {
                GetComponent<SpriteRenderer>().flipY = true;
                transform.localPosition = leftOffset;
                transform.rotation = Quaternion.Euler(0, 0, angle);
            }

            // Ticks down by 0.1 every physics step even when not firing, so after idling the next
            // click fires at once. After a shot it resets to fire_rate, so a fire_rate of 1 gives
            // about ten steps between shots.
            fire_rate1 -= 0.1f;
            if (Input.GetMouseButton(0)) {
                currentweapon = projectile_sprite;

                if (fire_rate1 <= 0 && view.isMine) {
                    // Range with ints excludes 3, so one of the three clips is picked at random.
                    int i = Random.Range(0, 3);
                    if (i == 0)
                        weapon_projectille_sound.PlayOneShot(sound1);
                    if (i == 1)
                        weapon_projectille_sound.PlayOneShot(sound2);
                    if (i == 2)
                        weapon_projectille_sound.PlayOneShot(sound3);
                    fire_rate1 = fire_rate;
                    Vector3 pos = transform.position;
                    Quaternion rot = transform.rotation;

                    GameObject go = PhotonNetwork.Instantiate(currentweapon.name, pos, rot, 0);
                    go.GetComponent<BulletScript>().lanceur = player;
                    // The bullet copies the weapon's flip so its sprite matches the side being
                    // aimed at.
                    go.GetComponent<SpriteRenderer>().flipY = GetComponent<SpriteRenderer>().flipY;
                }
            }
        }
    }

    public void OnPhotonSerializeView(PhotonStream stream, PhotonMessageInfo info) {
        // The owner writes flipY and other clients read it back in the same order; this one value
        // is all that is synced here.
        if (stream.isWriting) {
            stream.SendNext(GetComponent<SpriteRenderer>().flipY);
        } else {
            GetComponent<SpriteRenderer>().flipY = (bool)stream.ReceiveNext();
        }
    }

}
