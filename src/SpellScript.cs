/*
 * Casts the local player's right-click spell, choosing it by the name of the Animator controller
 * on the player, so each skin has its own attack. Every frame, Update sets the spell volume from
 * the Language manager and works out the angle from the player to the mouse cursor. Then, only on
 * the client that owns this PhotonView, it tests each skin branch; at most one matches, because
 * the skin string can equal only one name. Most branches need and spend 0.6 of
 * PlayerScript.fillmana, spawn their prefab over the network by name, pass the caster to the
 * spawned script where it has one, and play a one-shot sound.
 */
using UnityEngine;

public class SpellScript : MonoBehaviour {
   
    /// <summary>
    /// Spell prefabs; only their names are used, passed to PhotonNetwork.Instantiate, so each must
    /// be loadable under that name.
    /// </summary>
    public GameObject fireball;
    public GameObject tondeuse;
    public GameObject tornade;
    public GameObject laser;
    public GameObject velkoz;
    public GameObject boorang;
    public GameObject bomb;
    private PlayerScript player;
    private PhotonView view;
    private Camera cam;
    /// <summary>
    /// Set to the chosen prefab just before each spawn and read only for its name, so it holds the
    /// last spell cast.
    /// </summary>
    public GameObject currentspell;
    public GameObject bombspell;
    public AudioSource spell_sound;
    public AudioClip boomrang_sound;
    public AudioClip helice_sound;
    public AudioClip laser_sound;
    public AudioClip bouledefeu_sound;
    public AudioClip tornade_sound;
    public AudioClip velkoz_sound;
    private Animator current_skin;


    void Awake() {
      spell_sound = this.GetComponent<AudioSource>();
      view = this.GetComponent<PhotonView>();
      // Aiming uses the camera found among this object's children rather than Camera.main.
      cam = this.GetComponentInChildren<Camera>();
      player = GetComponent<PlayerScript>();
      // The Animator's controller stands for the player's skin and decides which spell Update
      // casts.
      current_skin = player.GetComponent<Animator>();
     
    }

    void Update() {
        // Looked up by name every frame; if no object called Language_manager exists, GetComponent
        // is called on null and Update throws before any spell logic runs.
        Language language = GameObject.Find("Language_manager").GetComponent<Language>();
        spell_sound.volume = language.Sintensity;
        // ToString on the controller gives its name followed by the type in brackets, which is the
        // exact text the branches below compare, so renaming a controller asset stops its spell
        // from firing.
        string skin = current_skin.runtimeAnimatorController.ToString();
        Vector3 mousePos = Input.mousePosition;
        // ScreenToWorldPoint reads z as the distance in front of the camera, so the cursor is
        // projected onto a plane 20 units away.
        mousePos.z = 20;
        Vector3 objectPos = cam.ScreenToWorldPoint(mousePos);
        float AngleRad = Mathf.Atan2(objectPos.y - transform.localPosition.y, objectPos.x - transform.localPosition.x);
        // Degrees from Atan2, between -180 and 180: a cursor straight to the right gives 0,
        // straight above gives 90 and straight to the left gives 180.
        float angle = (180 / Mathf.PI) * AngleRad;
        if (view.isMine) {
         // GetMouseButton is true on every frame the button is held, so this recasts each frame
         // while mana stays above 0.6; starting from 2.0 mana it fires at 2.0, 1.4 and 0.8 and
         // stops with 0.2 left.
         if (skin == "PersoDeBase (UnityEngine.AnimatorController)" && Input.GetMouseButton(1) && player.fillmana > 0.6f && view.isMine) {
            player.fillmana -= 0.6f;
            currentspell = fireball;
            Vector3 pos = transform.position;
            // Eight fireballs from one point at 0, 90, 45, 135, 180, -90, -45 and -135 degrees, a
            // full ring in 45-degree steps that ignores the cursor angle.
            GameObject go = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, 0), 0);
            // Each copy is told who cast it through lanceur.
            go.GetComponent<BulletScript>().lanceur = player;
            GameObject go1 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, 90), 0);
            go1.GetComponent<BulletScript>().lanceur = player;
            GameObject go2 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, 45), 0);
            go2.GetComponent<BulletScript>().lanceur = player;
            GameObject go3 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, 135), 0);
            go3.GetComponent<BulletScript>().lanceur = player;
            GameObject go4 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, 180), 0);
            go4.GetComponent<BulletScript>().lanceur = player;
            GameObject go5 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, -90), 0);
            go5.GetComponent<BulletScript>().lanceur = player;
            GameObject go6 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, -45), 0);
            go6.GetComponent<BulletScript>().lanceur = player;
            GameObject go7 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, -135), 0);
            go7.GetComponent<BulletScript>().lanceur = player;
            spell_sound.PlayOneShot(bouledefeu_sound);
           } 
          
           if (skin == "Helihat (UnityEngine.AnimatorController)" && Input.GetMouseButton(1) && player.fillmana > 0.6f && view.isMine) {
             player.fillmana -= 0.6f;
             currentspell = tondeuse;
             Vector3 pos = this.transform.position;
             // Spawned 2 units above the player, the same offset that tondeuse keeps while it
             // follows.
             pos.y += 2;
             GameObject go = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.identity, 0);
             // tondeuse reads player in every Update to follow it, so it is set right after
             // spawning.
             go.GetComponent<tondeuse>().player = player;
             spell_sound.PlayOneShot(helice_sound);
           }

          if (skin == "PlayerShip (UnityEngine.AnimatorController)" && Input.GetMouseButton(1) && player.fillmana > 0.6f && view.isMine) {
             player.fillmana -= 0.6f;
             currentspell = tornade;
             Vector3 pos = this.transform.position;   
             // Shifts the spawn point toward the aim: angle 45 gives x+2 and y+3, angle 120 gives
             // x-2 and y+3, and angle -45 gives x+2 and y-1.
             if (angle > 90 && angle < 270) {
                pos.x -= 2;
                } else {
                pos.x += 2;
                }
                if (angle > 0 && angle < 180) {
                pos.y += 3;
                } else {
                pos.y -= 1;
                }
                 // Three tornadoes fan out, one at the cursor angle and one 30 degrees to either
                 // side; none of them is given the caster.
                 PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle), 0);
                 PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle - 30), 0);
                 PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle + 30), 0);
                spell_sound.PlayOneShot(tornade_sound);
             }

            if (skin == "PlayerOneEye (UnityEngine.AnimatorController)" && Input.GetMouseButton(1) && player.fillmana > 0.6f && view.isMine) {
             player.fillmana -= 0.6f;
             currentspell = laser;
             Vector3 pos = this.transform.position;
             pos.y += 1.5f;
             // Spawned 1.5 above the player and turned 90 degrees past the cursor angle, so a
             // cursor straight to the right gives a rotation of 90.
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle + 90), 0).GetComponent<LaserScript>().player = player;
             spell_sound.PlayOneShot(laser_sound);

             }

            if (skin == "PlayerSquid (UnityEngine.AnimatorController)" && Input.GetMouseButton(1) && player.fillmana > 0.6f && view.isMine) {
             player.fillmana -= 0.6f;
             currentspell = velkoz;
             Vector3 pos = this.transform.position;
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle), 0).GetComponent<VelkozScript>().lanceur = player;
             spell_sound.PlayOneShot(velkoz_sound);
              }


             if (skin == "PlayerTopHat (UnityEngine.AnimatorController)" && Input.GetMouseButton(1) && player.fillmana > 0.6f && view.isMine) {
             player.fillmana -= 0.6f;
             currentspell = boorang;
             Vector3 pos = this.transform.position;
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle), 0).GetComponent<Boomrang>().lanceur = player;
             spell_sound.PlayOneShot(boomrang_sound);
                }

            if (Input.GetKey(KeyCode.R) && player.fillmana > 0.4f) {
             player.fillmana -= 0.4f;
             bombspell = bomb;
                
                }


             // Casts every other skin's spell at once; only the velkoz step costs 0.6.
             if (skin == "PlayerGhost (UnityEngine.AnimatorController)" && Input.GetMouseButton(1) && player.fillmana > 0.6f) {

             currentspell = tondeuse;
             Vector3 pos = this.transform.position;
             pos.y += 2;
             GameObject go = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.identity, 0);
             go.GetComponent<tondeuse>().player = player;
             currentspell = boorang;
             // pos is reset to the player's position before each spawn, so one spell's offset does
             // not carry over into the next.
             pos = this.transform.position;
             GameObject go2 = PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle), 0);
             go2.GetComponent<Boomrang>().lanceur = player;

             player.fillmana -= 0.6f;
             currentspell = velkoz;
             pos = this.transform.position;
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle), 0).GetComponent<VelkozScript>().lanceur = player;

             currentspell = laser;
             pos = this.transform.position;
             pos.y += 1.5f;
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle + 90), 0).GetComponent<LaserScript>().player = player;

             // Uses the same quadrant offsets and three-way fan as the PlayerShip branch.
             currentspell = tornade;
             pos = this.transform.position;
             if (angle > 90 && angle < 270) {
             pos.x -= 2;
                } else {
             pos.x += 2;
                }
             if (angle > 0 && angle < 180) {
             pos.y += 3;
                } else {
             pos.y -= 1;
             }
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle), 0);
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle - 30), 0);
             PhotonNetwork.Instantiate(currentspell.name, pos, Quaternion.Euler(0, 0, angle + 30), 0);


           }

        }
    }


}
