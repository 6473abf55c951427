/*
 * Runs the hub and the level flow. Each client spawns its own player. When every room player
 * stands in the ready trigger, level 1 starts: RPCs go to all player objects, and the master runs
 * a 60-second survival countdown that spawns zombie waves and then the boss. Each physics step
 * checks whether level 1, 2 or 3 is cleared and broadcasts portal, text and music RPCs through
 * player views. Music volume follows Language_manager's Mintensity.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;


//script servant à savoir combien de joueurs peuvent passer le niveau en meme temps

public class Hub : MonoBehaviour
{

    /// <summary>
    /// InHub stays true until StartLevel1; while it is true, the ready counter text is kept
    /// current.
    /// </summary>
    private bool InHub = true;
    /// <summary>
    /// port is cleared when level 1 is cleared, so that broadcast happens once.
    /// </summary>
    private bool port = true;
    public GameObject PlayerPrefab;
    public Text txtReady;
    /// <summary>
    /// ready is the number of Player colliders inside this trigger on this client.
    /// </summary>
    int ready = 0;
    /// <summary>
    /// Once makes the level 2 broadcast happen only once.
    /// </summary>
    public bool Once = true;
    public bool level1 = false;
    public bool level2 = false;
    public bool level3 = false;
    public GameObject Hub_level1_1;
    public GameObject Hub_level1_2;
    public GameObject Hub_level1_3;
    public GameObject Hub_level2_1;
    public GameObject Hub_level2_2;
    public GameObject Hub_level2_3;
    public GameObject Hub_level2_4;
    public GameObject MurPont;
    public GameObject Pont;



    public float currentTime;

    public Text timerText;

    /// <summary>
    /// hasSpawned is set only where Timer spawned the boss, so only that client runs the level 1
    /// completion check.
    /// </summary>
    private bool hasSpawned = false;

    /// <summary>
    /// Nothing in this class sets BossLv2 or BossLv3; while either is true, its completion check
    /// runs.
    /// </summary>
    public bool BossLv2 = false;

    public AudioSource Audiohub;
    public AudioSource Audiolv1;
    public AudioSource Audiolv2;
    public AudioSource Audiolv3;

    public GameObject Bombom;
    public bool BossLv3 = false;



    // Use this for initialization


    void Awake()
    {
        // The four music sources are found by object name; a missing object makes GetComponent
        // throw here.
        Audiohub = GameObject.Find("MusiqueBackground").GetComponent<AudioSource>();
        Audiolv1 = GameObject.Find("MusiqueLv1").GetComponent<AudioSource>();
        Audiolv2 = GameObject.Find("MusiqueLv2").GetComponent<AudioSource>();
        Audiolv3 = GameObject.Find("MusiqueLv3").GetComponent<AudioSource>();


        Audiohub.Play();
    }
    void Start()
    {
        // With scene sync on, a LoadLevel by the master, such as the Hub reload in Empty5Sec,
        // brings the other clients to the same scene.
        PhotonNetwork.automaticallySyncScene = true;

        // Only the player copy this client instantiated gets its PlayerScript, camera and weapon
        // enabled here.
        GameObject p = PhotonNetwork.Instantiate(PlayerPrefab.name, new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
        p.GetComponent<PlayerScript>().enabled = true;
        p.GetComponentInChildren<Camera>().enabled = true;
        p.GetComponentInChildren<WeaponScript>().enabled = true;

        if (InHub == true) { txtReady.text = "[" + ready + "/" + PhotonNetwork.room.PlayerCount + "]"; }




    }

    void FixedUpdate()
    {

        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject p in players)
        {
            // Once any player has endsalle2 set, the wall is hidden and the bridge shown.
            if (p.GetComponent<PlayerScript>().endsalle2 == true)
            {
                MurPont.SetActive(false);
                Pont.SetActive(true);
            }


        }

        if (hasSpawned == true)
        {
            GameObject[] bosses = GameObject.FindGameObjectsWithTag("BossLv1");
            GameObject[] zombies = GameObject.FindGameObjectsWithTag("Zombie");
            // Level 1 is cleared when no BossLv1 or Zombie remains. Every Squid has its health set
            // to 0.
            if (bosses.Length == 0 && zombies.Length == 0 && port == true)
            {
                GameObject[] squids = GameObject.FindGameObjectsWithTag("Squid");
                foreach (GameObject squid in squids)
                {
                    squid.GetComponent<SquidIA>().health = 0;
                }
                txtReady.text = "Level 1 complete";

                port = false;
                foreach (GameObject p in players)
                {
                    PlayerScript script = p.GetComponent<PlayerScript>();
                    // Each RPC goes through one player's view, so with N players each runs N times
                    // on every client.
                    script.view.RPC("UpdatePortal", PhotonTargets.All, -27f, 181f, -10f, 15f, 0);
                    script.view.RPC("UpdateText", PhotonTargets.All, txtReady.text);
                    script.view.RPC("Music", PhotonTargets.All, 2);
                }

            }

        }

        if (BossLv2 == true)
        {
            GameObject[] bosses = GameObject.FindGameObjectsWithTag("BossLv2");
            if (bosses.Length == 0 && Once == true)
            {
                txtReady.text = "Level 2 complete";

                port = false;
                foreach (GameObject p in players)
                {
                    PlayerScript script = p.GetComponent<PlayerScript>();
                    script.view.RPC("UpdatePortal", PhotonTargets.All, 380f, 215f, -10f, 15f, 0);
                    script.view.RPC("UpdatePortal", PhotonTargets.All, -75f, 23f, 224f, -32f, 2);
                    script.view.RPC("UpdateText", PhotonTargets.All, txtReady.text);
                    script.view.RPC("Music", PhotonTargets.All, 3);
                }
                Once = false;
            }
        }

        if (BossLv3 == true)
        {
            GameObject[] bosses = GameObject.FindGameObjectsWithTag("BossLv3");
            // No once-only flag guards this; while BossLv3 is true and no boss remains, bombom is
            // sent every step through the first object found with the Player tag.
            if (bosses.Length == 0)
            {
                txtReady.text = "Level 3 complete";

                GameObject player = GameObject.FindGameObjectWithTag("Player");


                player.GetComponent<PlayerScript>().view.RPC("bombom", PhotonTargets.All, null);


            }
        }

        // The volume is read again each step, so slider changes apply to all four sources right
        // away.
        float volume = GameObject.Find("Language_manager").GetComponent<Language>().Mintensity;
        Audiohub.volume = volume;
        Audiolv1.volume = volume;
        Audiolv2.volume = volume;
        Audiolv3.volume = volume;


    }



    /// <summary>
    /// ready counts the players inside the ready zone; other colliders are ignored.
    /// </summary>
    void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.tag != "Player") { return; }
        // With 3 players in the room, two players inside show "[2/3]". When the third enters, 3
        // equals PlayerCount and level 1 starts. Each client counts for itself, so StartLevel1 can
        // run on every client.
        ready++;
        if (InHub == true)
        {
            txtReady.text = "[" + ready + "/" + PhotonNetwork.room.PlayerCount + "]";
            if (ready == PhotonNetwork.room.PlayerCount)
            {
                StartLevel1();
            }
        }
    }

    void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.tag != "Player") { return; }
        ready--;
        if (InHub == true)
        {
            txtReady.text = "[" + ready + "/" + PhotonNetwork.room.PlayerCount + "]";
        }

    }

    void OnPhotonPlayerDisconnected()
    {
        if (InHub == true) { txtReady.text = "[" + ready + "/" + PhotonNetwork.room.PlayerCount + "]"; }
    }

    /// <summary>
    /// Connects and disconnects change PlayerCount, so the shown total is rebuilt.
    /// </summary>
    void OnPhotonPlayerConnected(PhotonPlayer Player)
    {
        if (InHub == true) { txtReady.text = "[" + ready + "/" + PhotonNetwork.room.PlayerCount + "]"; }
    }

    void OnPhotonPlayerDisconnected(PhotonPlayer otherPlayer)
    {
        if (InHub == true) { txtReady.text = "[" + ready + "/" + PhotonNetwork.room.PlayerCount + "]"; }
    }





    public void StartLevel1()
    {
        // Level1_completed runs first; InHub is then cleared so the ready text stops updating.
        Level1_completed();

        InHub = false;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject p in players)
        {
            PhotonView view = p.GetComponent<PhotonView>();
            view.RPC("OnStartLevel1", PhotonTargets.All, null);
            view.RPC("Music", PhotonTargets.All, 1);

        }
        //Spawn certains mobs


        // Only the master runs the countdown, so waves and the boss spawn once for the room.
        if (PhotonNetwork.isMasterClient) { StartCoroutine("Timer"); }

    }

    /// <summary>
    /// Runs only on the master. The master sets its own text; other clients receive the time
    /// through UpdateFirstTime and UpdateTime RPCs sent to Others. An lc other than 0 or 1 leaves
    /// the text unchanged.
    /// </summary>
    IEnumerator Timer()
    {
        currentTime = 60f;
        int lc = GameObject.Find("Language_manager").GetComponent<Language>().lc;
        if (lc == 0) { txtReady.text = "Survis\n1:00"; }
        if (lc == 1) { txtReady.text = "Survive\n1:00"; }
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");

        foreach (GameObject p in players)
        {
            p.GetComponent<PlayerScript>().view.RPC("UpdateFirstTime", PhotonTargets.Others, currentTime);
        }


        // Three WombieQuiCour spawn at random points in a fixed rectangle as the opening wave.
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
        PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);

        while (currentTime > 0)
        {

            yield return new WaitForSeconds(1f);
            // The time drops after each one-second wait. Seconds are not zero-padded, so 5 seconds
            // left shows "0:5".
            currentTime--;

            string minutes = ((int)currentTime / 60).ToString();
            string seconds = ((int)currentTime % 60).ToString();
            // Found again each second: a player who left meanwhile is gone.
            foreach (GameObject p in GameObject.FindGameObjectsWithTag("Player"))
            {
                p.GetComponent<PlayerScript>().view.RPC("UpdateTime", PhotonTargets.Others, currentTime);
            }

            lc = GameObject.Find("Language_manager").GetComponent<Language>().lc;
            if (lc == 0) { txtReady.text = "Survis\n" + minutes + ":" + seconds; }
            if (lc == 1) { txtReady.text = "Survive\n" + minutes + ":" + seconds; }

            // From 55 down to 30, each multiple of 5 spawns 3 zombies, six waves in all. From 25
            // down to 0, each multiple of 5 spawns 5, six more waves; the last is at 0, together
            // with the boss.
            if (currentTime >= 30 && currentTime % 5 == 0)
            {
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
            }

            if (currentTime < 30 && currentTime % 5 == 0)
            {
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
                PhotonNetwork.Instantiate("WombieQuiCour", new Vector3(Random.Range(-6, -53), Random.Range(167, 214), 0), Quaternion.identity, 0);
            }

        }

        // The loop exits only at 0, so this always runs. The boss is enabled on the master's
        // instance, and hasSpawned turns on the level 1 completion check.
        if (currentTime <= 0)
        {
            GameObject boss = PhotonNetwork.Instantiate("poulpe", new Vector3(-27, 195, 0), Quaternion.identity, 0);
            boss.GetComponent<Boss>().enabled = true;

            hasSpawned = true;
        }
    }
    /// <summary>
    /// The three Level*_completed methods send the same synchrohub and UpdatePortal RPCs to every
    /// player object; they differ only in which level flag they set.
    /// </summary>
    public void Level1_completed()
    {
        level1 = true;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            p.GetComponent<PlayerScript>().view.RPC("synchrohub", PhotonTargets.All, null);
            p.GetComponent<PlayerScript>().view.RPC("UpdatePortal", PhotonTargets.All, -25.37521f, -45f, 263f, 91f, 0);
        }
    }

    public void Level2_completed()
    {
        level2 = true;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            p.GetComponent<PlayerScript>().view.RPC("synchrohub", PhotonTargets.All, null);
            p.GetComponent<PlayerScript>().view.RPC("UpdatePortal", PhotonTargets.All, -25.37521f, -45f, 263f, 91f, 0);
        }
    }

    public void Level3_completed()
    {
        level3 = true;
        GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
        foreach (GameObject p in players)
        {
            p.GetComponent<PlayerScript>().view.RPC("synchrohub", PhotonTargets.All, null);
            p.GetComponent<PlayerScript>().view.RPC("UpdatePortal", PhotonTargets.All, -25.37521f, -45f, 263f, 91f, 0);
        }
    }



    public void SynchroLvl1()
    {
        Hub_level1_1.SetActive(true);
        Hub_level1_2.SetActive(false);
        Hub_level1_3.SetActive(true);
    }

    public void SynchroLvl2()
    {
        Hub_level2_1.SetActive(true);
        Hub_level2_2.SetActive(true);
        Hub_level2_3.SetActive(false);
        Hub_level2_4.SetActive(true);
    }



    /// <summary>
    /// Sets both flags and gives the level 2 hub objects the same states as SynchroLvl2.
    /// </summary>
    public void Level2_3_completed()
    {
        level2 = true;
        level3 = true;
        Hub_level2_1.SetActive(true);
        Hub_level2_2.SetActive(true);
        Hub_level2_3.SetActive(false);
        Hub_level2_4.SetActive(true);

    }

    /// <summary>
    /// Formats currentTime into the localized countdown text in the same way Timer does.
    /// </summary>
    public void TimeAffi()
    {
        string minutes = ((int)currentTime / 60).ToString();
        string seconds = ((int)currentTime % 60).ToString();

        int lc = GameObject.Find("Language_manager").GetComponent<Language>().lc;
        if (lc == 0) { txtReady.text = "Survis\n" + minutes + ":" + seconds; }
        if (lc == 1) { txtReady.text = "Survive\n" + minutes + ":" + seconds; }
    }

    /// <summary>
    /// Values 1, 2 and 3 each stop the previous track and play the next; any other value does
    /// nothing.
    /// </summary>
    public void StartSound(int i)
    {
        if (i == 1)
        {
            Audiohub.Stop();
            Audiolv1.Play();
        }
        if (i == 2)
        {
            Audiolv1.Stop();
            Audiolv2.Play();
        }
        if (i == 3)
        {
            Audiolv2.Stop();
            Audiolv3.Play();
        }
    }

    public void bombom()
    {
        Bombom.SetActive(true);

    }

}
