/*
 * Runs a skin shop from a trigger. When the local player enters, it copies that player's gold and
 * takes their skins array. Holding E inside opens the menu, which shows each skin's price or
 * "Unlocked". Each skin button first buys the skin if it is locked and the player can afford it.
 * If the skin is then unlocked, it replaces the player with a networked prefab of that skin and
 * passes on the skins and gold. Escape opens a return-to-menu panel, and Cancel hides it.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class SKinMerchant : MonoBehaviour 
{
    public GameObject txtE;
    public GameObject MenuSkin;
    /// <summary>
    /// Set by the trigger callbacks and used by every button, so the buttons depend on the local
    /// player having entered the trigger first.
    /// </summary>
    GameObject player;
    public GameObject RetourAuMenu;
    public Text normal;
    public Text helihat;
    public Text oneeye;
    public Text ship;
    public Text squid;
    public Text tophat;
    public Text ghost;
    private Animator player_animator;
    /// <summary>
    /// A copy of gold_amount taken on entry. Purchases lower only this copy, and it reaches a
    /// player only through the gold_amount of the new prefab.
    /// </summary>
    int gold;
    /// <summary>
    /// Holds the same array as PlayerScript.skins, so unlocking an entry here changes that player's
    /// array too. Index 0 is normal, 1 helihat, 2 oneeye, 3 ship, 4 squid, 5 tophat and 6 ghost.
    /// </summary>
    bool[] skins;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        // GetKey stays true while the key is held, so Escape only opens the panel. Closing it goes
        // through Cancel.
        if (Input.GetKey(KeyCode.Escape))
        {
            RetourAuMenu.SetActive(true);
        }
    }

    private void OnTriggerStay2D(Collider2D collider)
    {
        // Only the local player's collider opens the menu, so remote players standing in the
        // trigger do nothing.
        if (collider.gameObject.GetComponent<PlayerScript>().view.isMine)
        {
            // OnTriggerStay2D runs on every physics step while the player is inside, so holding E
            // keeps reopening the menu and refreshing its labels.
            if (Input.GetKey(KeyCode.E))
            {
                player = collider.gameObject;
            
                txtE.SetActive(false);
                MenuSkin.SetActive(true);

                // The normal skin shows "Unlocked" whatever skins[0] holds.
                if (skins[0])
                {
                    normal.text = "Unlocked";
                }
                else
                {
                    normal.text = "Unlocked";
                }
                if (skins[1])
                {
                    helihat.text = "Unlocked";
                }
                else
                {
                    // The prices shown here match the checks in the buttons: 150, 200, 250, 300,
                    // 350 and 5000 gold.
                    helihat.text = "150 G";
                }
                if (skins[2])
                {
                    oneeye.text = "Unlocked";
                }
                else
                {
                    oneeye.text = "200 G";
                }
                if (skins[3])
                {
                    ship.text = "Unlocked";
                }
                else
                {
                    ship.text = "250 G";
                }
                if (skins[4])
                {
                    squid.text = "Unlocked";
                }
                else
                {
                    squid.text = "300 G";
                }
                if (skins[5])
                {
                    tophat.text = "Unlocked";
                }
                else
                {
                    tophat.text = "350 G";
                }
                if (skins[6])
                {
                    ghost.text = "Unlocked";
                }
                else
                {
                    ghost.text = "5000 G";
                }




            }
        }
    }

    private void OnTriggerExit2D(Collider2D collider)
    {
        if (collider.gameObject.GetComponent<PlayerScript>().view.isMine)
        {
            player = collider.gameObject;

            // Leaving the trigger hides both the prompt and the menu.
            txtE.SetActive(false);
            MenuSkin.SetActive(false);
        }
    }

    private void OnTriggerEnter2D(Collider2D collider)
    {
        if (collider.gameObject.GetComponent<PlayerScript>().view.isMine)
        {
            player = collider.gameObject;
            player_animator = player.GetComponent<Animator>();
            txtE.SetActive(true);
            // Reading gold and skins again on every entry makes the menu show the current player's
            // state.
            gold = player.GetComponent<PlayerScript>().gold_amount;
            skins = player.GetComponent<PlayerScript>().skins;
            Debug.Log(gold);
        }
    }

    public void Button_quit()
    {
        // The E prompt comes back because the player is still inside the trigger.
        txtE.SetActive(true);
        MenuSkin.SetActive(false);
    }


    /// <summary>
    /// Buying and equipping are separate steps. A locked skin the player can't afford, for example
    /// with 4999 gold, leaves everything as it was and nothing is swapped.
    /// </summary>
    public void Button_Ghost()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            // e.g. with 5200 gold, buying spends 5000 and leaves 200.
            if (!skins[6] && gold >= 5000)
            {
                gold -= 5000;
                skins[6] = true;
            }
            if (skins[6])
            {
                // The old player's view sends the DestroyPlayer RPC to all clients before the
                // replacement is created.
                player.GetComponent<PlayerScript>().view.RPC("DestroyPlayer", PhotonTargets.All);
                // Every skin spawns at these same coordinates.
                GameObject localPlayer = PhotonNetwork.Instantiate("Ghost", new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
                // Control, camera and weapon are switched on only for this client's copy of the
                // new player.
                localPlayer.GetComponent<PlayerScript>().enabled = true;
                localPlayer.GetComponentInChildren<Camera>().enabled = true;
                localPlayer.GetComponentInChildren<WeaponScript>().enabled = true;
                // The new player gets the same skins array and the reduced gold, and UpdateGold is
                // called only after gold_amount is set.
                localPlayer.GetComponent<PlayerScript>().skins = skins;
                localPlayer.GetComponent<PlayerScript>().gold_amount = gold;
                localPlayer.GetComponent<PlayerScript>().UpdateGold();
            }
        }
    }

    public void Button_HeliHat()
    { 
        if(player.GetComponent<PlayerScript>().view.isMine)
        {
            // For example, 100 gold with skins[1] false buys nothing, and the swap below is
            // skipped.
            if (!skins[1] && gold >= 150)
            {
                gold -= 150;
                skins[1] = true;
            }
            if (skins[1])
            {
                player.GetComponent<PlayerScript>().view.RPC("DestroyPlayer", PhotonTargets.All);
                // Each skin button differs only in its index, its price and the prefab name passed
                // here.
                GameObject localPlayer = PhotonNetwork.Instantiate("HeliHat", new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
                localPlayer.GetComponent<PlayerScript>().enabled = true;
                localPlayer.GetComponentInChildren<Camera>().enabled = true;
                localPlayer.GetComponentInChildren<WeaponScript>().enabled = true;
                localPlayer.GetComponent<PlayerScript>().skins = skins;
                localPlayer.GetComponent<PlayerScript>().gold_amount = gold;
                localPlayer.GetComponent<PlayerScript>().UpdateGold();
            }
        }
    }

    public void Button_OneEye()
    {
        if(player.GetComponent<PlayerScript>().view.isMine)
        {
            // The check is >=, so exactly 200 gold is enough and leaves 0.
            if(!skins[2] && gold >= 200)
            {
                gold -= 200;
                skins[2] = true;
            }
            if (skins[2])
            {
                player.GetComponent<PlayerScript>().view.RPC("DestroyPlayer", PhotonTargets.All);
                // The prefab name "OneEYe" is spelled this way in the code.
                GameObject localPlayer = PhotonNetwork.Instantiate("OneEYe", new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
                localPlayer.GetComponent<PlayerScript>().enabled = true;
                localPlayer.GetComponentInChildren<Camera>().enabled = true;
                localPlayer.GetComponentInChildren<WeaponScript>().enabled = true;
                localPlayer.GetComponent<PlayerScript>().skins = skins;
                localPlayer.GetComponent<PlayerScript>().gold_amount = gold;
                localPlayer.GetComponent<PlayerScript>().UpdateGold();
            }
        }
    }

    public void Button_Ship()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            // The ship works the same way with index 3 and a price of 250.
            if (!skins[3] && gold >= 250)
            {
                gold -= 250;
                skins[3] = true;
            }
            if (skins[3])
            {
                player.GetComponent<PlayerScript>().view.RPC("DestroyPlayer", PhotonTargets.All);
                GameObject localPlayer = PhotonNetwork.Instantiate("PlayerShip", new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
                localPlayer.GetComponent<PlayerScript>().enabled = true;
                localPlayer.GetComponentInChildren<Camera>().enabled = true;
                localPlayer.GetComponentInChildren<WeaponScript>().enabled = true;
                localPlayer.GetComponent<PlayerScript>().skins = skins;
                localPlayer.GetComponent<PlayerScript>().gold_amount = gold;
                localPlayer.GetComponent<PlayerScript>().UpdateGold();
            }
        }
    }

    public void Button_Squid()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            // The squid works the same way with index 4 and a price of 300.
            if (!skins[4] && gold >= 300)
            {
                gold -= 300;
                skins[4] = true;
            }
            if (skins[4])
            {
                player.GetComponent<PlayerScript>().view.RPC("DestroyPlayer", PhotonTargets.All);
                GameObject localPlayer = PhotonNetwork.Instantiate("PlayerSquid", new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
                localPlayer.GetComponent<PlayerScript>().enabled = true;
                localPlayer.GetComponentInChildren<Camera>().enabled = true;
                localPlayer.GetComponentInChildren<WeaponScript>().enabled = true;
                localPlayer.GetComponent<PlayerScript>().skins = skins;
                localPlayer.GetComponent<PlayerScript>().gold_amount = gold;
                localPlayer.GetComponent<PlayerScript>().UpdateGold();
            }
        }
    }

    public void Button_TopHat()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            // The top hat works the same way with index 5 and a price of 350.
            if (!skins[5] && gold >= 350)
            {
                gold -= 350;
                skins[5] = true;
            }
            if (skins[5])
            {
                player.GetComponent<PlayerScript>().view.RPC("DestroyPlayer", PhotonTargets.All);
                GameObject localPlayer = PhotonNetwork.Instantiate("TopHat", new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
                localPlayer.GetComponent<PlayerScript>().enabled = true;
                localPlayer.GetComponentInChildren<Camera>().enabled = true;
                localPlayer.GetComponentInChildren<WeaponScript>().enabled = true;
                localPlayer.GetComponent<PlayerScript>().skins = skins;
                localPlayer.GetComponent<PlayerScript>().gold_amount = gold;
                localPlayer.GetComponent<PlayerScript>().UpdateGold();
            }
        }
    }

    /// <summary>
    /// The normal skin has no price check, so it always swaps to PlayerNb1 and keeps the current
    /// gold and skins.
    /// </summary>
    public void Button_Normal()
    {
        if (player.GetComponent<PlayerScript>().view.isMine)
        {
            player.GetComponent<PlayerScript>().view.RPC("DestroyPlayer", PhotonTargets.All);
            GameObject localPlayer = PhotonNetwork.Instantiate("PlayerNb1", new Vector3(-10.78546f, 11.05012f, 0), Quaternion.identity, 0);
            localPlayer.GetComponent<PlayerScript>().enabled = true;
            localPlayer.GetComponentInChildren<Camera>().enabled = true;
                localPlayer.GetComponentInChildren<WeaponScript>().enabled = true;
            localPlayer.GetComponent<PlayerScript>().skins = skins;
            localPlayer.GetComponent<PlayerScript>().gold_amount = gold;
            localPlayer.GetComponent<PlayerScript>().UpdateGold();
        }
    }

    public void Retour_Menu()
    {
        // The client disconnects from Photon before returning to the Menu scene.
        PhotonNetwork.Disconnect();
        SceneManager.LoadScene("Menu");
    }

    public void Cancel()
    {
        // Hides the panel that Escape opened.
        RetourAuMenu.SetActive(false);
    }
}
