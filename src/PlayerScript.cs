using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Player of every skin prefab: movement, health, mana and gold display, death, and the RPCs the
/// level scripts send through its view. Only the local copy is enabled and moved.
/// </summary>
public class PlayerScript : MonoBehaviour
{
    public PhotonView view;
    public float Max_health = 100f;
    public float Actual_health = 100f;
    public int gold_amount = 0;
    // SKinMerchant's order: 0 normal (always unlocked), 1 helihat, 2 oneeye, 3 ship, 4 squid,
    // 5 tophat, 6 ghost.
    public bool[] skins = new bool[] { true, false, false, false, false, false, false };
    public bool key = false;
    public bool endsalle2 = false;
    public bool is_alive = true;
    public bool br = false;
    public float fillmana = 1f;
    public float speed = 10f;
    public float mana_regen = 0.2f;
    public Image health_bar;
    public Image mana_bar;
    public Text gold_text;
    public GameObject uiclé;
    private bool lookleft = true;

    void Awake()
    {
        // Set here rather than in Start: other players' copies stay disabled and never start.
        view = GetComponent<PhotonView>();
    }

    void Update()
    {
        // StartPlayer enables every copy in the arena, so only the owner's copy reads the input.
        if (!view.isMine)
        {
            return;
        }
        float x = Input.GetAxis("Horizontal");
        float y = Input.GetAxis("Vertical");
        transform.position += new Vector3(x, y, 0) * speed * Time.deltaTime;
        GetComponent<Animator>().SetFloat("speed", Mathf.Abs(x) + Mathf.Abs(y));

        if (x < 0 && !lookleft)
        {
            Flip();
        }
        else if (x > 0 && lookleft)
        {
            Flip();
        }

        fillmana = Mathf.Min(1f, fillmana + mana_regen * Time.deltaTime);
        mana_bar.fillAmount = fillmana;
    }

    void Flip()
    {
        lookleft = !lookleft;
        GetComponent<SpriteRenderer>().flipX = !lookleft;
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // The zone at the end of room 2 of level 2 is a trigger tagged "EndSalle2".
        if (other.tag == "EndSalle2")
        {
            endsalle2 = true;
        }
    }

    public void Life_bar(float max, float actual)
    {
        health_bar.fillAmount = actual / max;
        if (actual <= 0 && is_alive)
        {
            is_alive = false;
            if (br)
            {
                enabled = false;
                GetComponentInChildren<WeaponScript>().enabled = false;
                FindObjectOfType<StartManagerPvp>().Win();
            }
            else
            {
                PhotonNetwork.LoadLevel("GameOver");
            }
        }
    }

    public void UpdateGold()
    {
        gold_text.text = gold_amount.ToString();
    }

    Hub GetHub()
    {
        return GameObject.Find("HubManager").GetComponent<Hub>();
    }

    [PunRPC]
    public void TP(Vector3 position)
    {
        transform.position = position;
    }

    /// <summary>
    /// Moves the object named "Portal" + n to (px, py) and makes it send players to (tx, ty).
    /// </summary>
    [PunRPC]
    public void UpdatePortal(float px, float py, float tx, float ty, int n)
    {
        GameObject portal = GameObject.Find("Portal" + n);
        portal.transform.position = new Vector3(px, py, 0);
        PortalScript script = portal.GetComponent<PortalScript>();
        script.x = tx;
        script.y = ty;
    }

    [PunRPC]
    public void UpdateText(string text)
    {
        GetHub().txtReady.text = text;
    }

    [PunRPC]
    public void Music(int i)
    {
        GetHub().StartSound(i);
    }

    [PunRPC]
    public void bombom()
    {
        GetHub().bombom();
    }

    [PunRPC]
    public void UpdateFirstTime(float time)
    {
        Hub hub = GetHub();
        hub.currentTime = time;
        hub.TimeAffi();
    }

    [PunRPC]
    public void UpdateTime(float time)
    {
        Hub hub = GetHub();
        hub.currentTime = time;
        hub.TimeAffi();
    }

    [PunRPC]
    public void synchrohub()
    {
        GetHub().SynchroLvl1();
    }

    [PunRPC]
    public void synchrohub2()
    {
        GetHub().SynchroLvl2();
    }

    [PunRPC]
    public void OnStartLevel1()
    {
        // Inside the level 1 arena (x -52 to -6, y 167 to 213), below the boss spot (-27, 195).
        transform.position = new Vector3(-27f, 175f, 0);
    }

    [PunRPC]
    public void synchroKey()
    {
        key = false;
        Image icon = uiclé.GetComponent<Image>();
        icon.sprite = null;
        icon.color = new Color(1, 1, 1, 0);
    }

    /// <summary>
    /// Another player's bullet hit this player; nickName is this player's own name, as
    /// BulletScript sends it.
    /// </summary>
    [PunRPC]
    public void HealPvp(string nickName)
    {
        Actual_health -= 10;
        Life_bar(Max_health, Actual_health);
    }

    [PunRPC]
    public void DestroyPlayer()
    {
        if (view.isMine)
        {
            PhotonNetwork.Destroy(view);
        }
        Destroy(gameObject);
    }
}
