// The start's scenes and prefabs: what the Unity editor's scene and prefab files would hold, made
// in code. Art and sound are blank placeholders.
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every prefab once and registers with Host, for each scene name, a method that creates
/// that scene's objects.
/// </summary>
public static class Scenes
{
    static bool registered;

    /// <summary>One helper to make an object: a name, a place, a parent, a tag, active or not.</summary>
    public static GameObject Make(string name, float x = 0, float y = 0, GameObject parent = null, string tag = "Untagged", bool active = true)
    {
        var go = new GameObject(name) { tag = tag };
        // A null parent gives a null transform, which leaves the object at the root.
        go.transform.SetParent(parent?.transform);
        // The position is local, so x and y are relative to the parent, and z is always 0.
        go.transform.localPosition = new Vector3(x, y, 0);
        // Activation comes last, so inactive objects are still named, tagged and placed.
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// A named empty asset, used where a field only needs a sprite or controller reference.
    /// </summary>
    static T Blank<T>(string name) where T : Object, new() => new T { name = name };

    static BoxCollider2D Box(GameObject go, float w, float h, bool trigger)
    {
        var c = go.AddComponent<BoxCollider2D>();
        c.size = new Vector2(w, h);
        c.isTrigger = trigger;
        return c;
    }

    static CircleCollider2D Circle(GameObject go, float radius, bool trigger)
    {
        var c = go.AddComponent<CircleCollider2D>();
        c.radius = radius;
        c.isTrigger = trigger;
        return c;
    }

    /// <summary>A networked prefab: a PhotonView, a sprite and a collider.</summary>
    static GameObject Networked(string name, string tag = "Untagged")
    {
        // Prefabs are spawned by name (Boss passes tentacle.name to PhotonNetwork.Instantiate), so
        // the name given here is the lookup key.
        GameObject go = Host.Prefab(name);
        go.tag = tag;
        go.AddComponent<PhotonView>();
        go.AddComponent<SpriteRenderer>();
        return go;
    }

    /// <summary>A networked prefab with a trigger circle of that radius and its script.</summary>
    static T Networked<T>(string name, float radius, string tag = "Untagged") where T : Component, new()
    {
        GameObject go = Networked(name, tag);
        Circle(go, radius, true);
        // The script is added last, after the view, sprite and trigger circle, and the component
        // itself is returned so callers can set its fields.
        return go.AddComponent<T>();
    }

    static GameObject Bullet(string name, GameObject particle, float speed, float range, bool piercing, bool enemy)
    {
        // Networked already adds a PhotonView and a sprite; enemy bullets get only the sprite and
        // no PhotonView.
        GameObject go = enemy ? Host.Prefab(name) : Networked(name);
        if (enemy) go.AddComponent<SpriteRenderer>();
        Circle(go, 0.25f, true);
        var b = go.AddComponent<BulletScript>();
        b.particle = particle;
        b.projectille_speed = speed;
        b.projectile_range = range;
        b.projectile_piercing = piercing;
        b.enemyshoot = enemy;
        return go;
    }

    static GameObject Player(string name, string controller, GameObject[] spells)
    {
        // The "Player" tag is what Boss, DamageCircle and StartManager.WIN search for.
        GameObject go = Networked(name, "Player");
        go.AddComponent<Animator>().runtimeAnimatorController = Blank<AnimatorController>(controller);
        // Unlike the spells' circles, this body circle is solid, not a trigger.
        Circle(go, 0.5f, false);
        go.AddComponent<AudioSource>();
        var s = go.AddComponent<SpellScript>();
        (s.fireball, s.tondeuse, s.tornade, s.laser, s.velkoz, s.boorang, s.bomb) =
            (spells[0], spells[1], spells[2], spells[3], spells[4], spells[5], spells[6]);
        var p = go.AddComponent<PlayerScript>();
        // PlayerScript, StartPlayer, the camera and the weapon start disabled, because only the
        // local copy is meant to run and show them.
        p.enabled = false;
        go.AddComponent<StartPlayer>().enabled = false;
        Make("Camera", 0, 0, go).AddComponent<Camera>().enabled = false;
        GameObject weapon = Make("Weapon", 0.0417f, 0.1277f, go);
        weapon.AddComponent<PhotonView>();
        weapon.AddComponent<SpriteRenderer>();
        weapon.AddComponent<AudioSource>();
        var w = weapon.AddComponent<WeaponScript>();
        // This lookup works only because Prefabs builds "Bullet" before any Player call.
        w.projectile_sprite = Host.FindPrefab("Bullet");
        w.enabled = false;
        // The health, mana, gold and key widgets sit above the player at heights 1, 1.2, 1.4 and
        // 1.6.
        p.health_bar = Make("HealthBar", 0, 1, go).AddComponent<Image>();
        p.mana_bar = Make("ManaBar", 0, 1.2f, go).AddComponent<Image>();
        p.gold_text = Make("Gold", 0, 1.4f, go).AddComponent<Text>();
        p.uiclé = Make("KeyIcon", 0, 1.6f, go);
        // Alpha 0 hides the key icon; synchroKey puts back this same transparent colour when the
        // key is used.
        p.uiclé.AddComponent<Image>().color = new Color(1, 1, 1, 0);
        return go;
    }

    static void Prefabs()
    {
        Host.Prefab("TransAnim").AddComponent<Image>();
        Host.Prefab("TransAnimEnd").AddComponent<Image>();
        // The explosion is built first because every bullet below stores it as its particle.
        GameObject explosion = Networked("Explosion");
        explosion.AddComponent<ExplosionScript>();
        // Player bullets go 20 units per second up to range 40; enemy bullets go 10 up to 50.
        GameObject bullet = Bullet("Bullet", explosion, 20, 40, false, false);
        GameObject enemyBullet = Bullet("EnemyBullet", explosion, 10, 50, false, true);
        // Built before the dragon boss, whose EchoEffect looks "Echo" up by name.
        Host.Prefab("Echo").AddComponent<Destroy>().destroytime = 0.5f;

        GameObject laserSpell = Networked("Laser");
        Box(laserSpell, 1, 6, true);
        laserSpell.AddComponent<LaserScript>();
        var velkoz = Networked<VelkozScript>("Velkoz", 0.5f);
        velkoz.bullet = bullet;
        // This order must match the fields in Player: Fireball, Tondeuse, Tornade (the only
        // piercing one), Laser, Velkoz, Boomerang, Bomb.
        var spells = new[] { Bullet("Fireball", explosion, 15, 15, false, false), Networked<tondeuse>("Tondeuse", 1.5f).gameObject,
            Bullet("Tornade", explosion, 10, 10, true, false), laserSpell, velkoz.gameObject,
            Networked<Boomrang>("Boomerang", 0.5f).gameObject, Host.Prefab("Bomb") };
        // All seven skins share the same spells and differ only in the animator controller name.
        Player("PlayerNb1", "PersoDeBase", spells);
        Player("HeliHat", "Helihat", spells);
        Player("OneEYe", "PlayerOneEye", spells);
        Player("PlayerShip", "PlayerShip", spells);
        Player("PlayerSquid", "PlayerSquid", spells);
        Player("TopHat", "PlayerTopHat", spells);
        Player("Ghost", "PlayerGhost", spells);

        Networked<CoinScript>("Coin", 0.5f);
        GameObject potion = Networked("HealingPotion");
        Box(potion, 1, 1, true);
        potion.AddComponent<HealingPotion>();
        GameObject key = Networked("Key");
        Box(key, 1, 1, true);
        key.AddComponent<KeyScript>().sp = Blank<Sprite>("Key");

        // The "Zombie" tag is what the boomerang and the laser spell hurt.
        Networked<ZombieScript>("WombieQuiCour", 0.5f, "Zombie").gameObject.AddComponent<Animator>();
        var nounours = Networked<ZombieScript>("Nounours", 0.5f, "Zombie").gameObject;
        nounours.AddComponent<ChangeColorDragiAndNounours>();

        // This one projectile prefab is shared by the squid and the bosses of levels 2 and 3.
        var projectile = Networked<Projectille>("Projectile", 0.3f);
        projectile.speed = 8;
        projectile.i = 3;
        var squid = Networked<SquidIA>("Squid", 0.5f, "Squid");
        squid.gameObject.AddComponent<Animator>();
        squid.speed = 4;
        squid.stoppingDistance = 8;
        squid.retreatDistance = 4;
        squid.health = 30;
        squid.startTimeBtwShots = 2;
        squid.projectille = projectile.gameObject;
        GameObject tentacle = Networked("SquidTentacle");
        // The tentacle's collider starts off; as Boss describes, it turns on after a second so
        // players can dodge.
        Box(tentacle, 2, 2, true).enabled = false;
        tentacle.AddComponent<SquidTentacle>();
        // The boss starts disabled; Hub.Timer enables it on the spawning client, and its "BossLv1"
        // tag is the count that ends level 1.
        var boss = Networked<Boss>("poulpe", 3, "BossLv1");
        boss.tentacle = tentacle;
        boss.squid = squid.gameObject;
        boss.enabled = false;

        GameObject laser = Networked("LaserBoss");
        Box(laser, 1, 1, true);
        laser.AddComponent<LaserSaMere>();
        var b2 = Networked<Bosslv2>("RobotBossLv2", 3, "BossLv2");
        b2.MainProjectille = enemyBullet;
        b2.Projectille = projectile.gameObject;
        b2.laser = laser;
        b2.enabled = false;
        var b3 = Networked<BossLv3>("DragonBossLv3", 3, "BossLv3");
        b3.MainProjectille = enemyBullet;
        b3.SecondaryProjectille = projectile.gameObject;
        b3.nounours = nounours;
        b3.enabled = false;
        b3.gameObject.AddComponent<ChangeColorDragiAndNounours>();
        b3.gameObject.AddComponent<EchoEffect>().echo = Host.FindPrefab("Echo");

        // The wall is not networked and its box starts disabled; the Tron cycle holds it as its
        // trail piece.
        GameObject wall = Host.Prefab("Wall");
        wall.tag = "Wall";
        wall.AddComponent<SpriteRenderer>();
        Box(wall, 0.3f, 0.3f, true).enabled = false;
        wall.AddComponent<Wall>();
        // Tagged "Player" so StartManager.WIN counts the cycles still alive.
        GameObject cycle = Networked("TronCycle", "Player");
        cycle.AddComponent<Animator>();
        Box(cycle, 0.5f, 0.5f, true);
        cycle.AddComponent<TronPlayerScript>().tron = wall;
        // StartManager.Start enables this camera on the cycle it spawns.
        Make("Camera", 0, 0, cycle).AddComponent<Camera>().enabled = false;
    }

    /// <summary>What every scene holds: the settings manager and the main camera.</summary>
    static void Common()
    {
        // Language's Awake keeps only the first manager across loads, so every scene can make one.
        Make("Language_manager").AddComponent<Language>();
        Make("Main Camera", tag: "MainCamera").AddComponent<Camera>();
    }

    static Text Label(string name, string text, GameObject parent = null, float x = 0, float y = 0)
    {
        var t = Make(name, x, y, parent).AddComponent<Text>();
        t.text = text;
        return t;
    }

    static void Menus(bool main)
    {
        var m = Make("MenuManager").AddComponent<Button_Menu>();
        // Only the main menu passes true.
        m.Menu = main;
        m.transAnim = Host.FindPrefab("TransAnim");
        m.transAnimEnd = Host.FindPrefab("TransAnimEnd");
    }

    /// <summary>A menu button whose arrow shows while the pointer is over it.</summary>
    static void Button(string name)
    {
        GameObject b = Make(name);
        // The arrow sits two units left of its button and stays hidden until the pointer is over
        // it, which the "hover" command imitates.
        GameObject arrow = Make("Fleche" + name, -2, 0, b);
        arrow.AddComponent<Image>().enabled = false;
        arrow.AddComponent<FlecheAnimation>().images = new[] { Blank<Sprite>("Fleche1"), Blank<Sprite>("Fleche2"), Blank<Sprite>("Fleche3") };
        b.AddComponent<ButtonAnim>().FlecheAnim = arrow;
    }

    static void Menu()
    {
        Common();
        Menus(true);
        foreach (string b in new[] { "Solo", "Multiplayer", "Options", "Quit" }) Button(b);
    }

    static void Options()
    {
        Common();
        Menus(false);
        Button("Retour");
        // Language.Update finds these three widgets by name each frame, so the names must stay;
        // "set Language 1" picks English.
        Make("OptionManager").AddComponent<FixLanggue>();
        Make("Language").AddComponent<Dropdown>();
        Make("SliderMusic").AddComponent<Slider>();
        Make("SliderSoundEffect").AddComponent<Slider>();
    }

    static void Multiplayer()
    {
        Common();
        Menus(false);
        var pun = Make("PunManager").AddComponent<Pun>();
        pun.ListRoom = Label("ListRoom", "");
        // The "type" command fills these by name, as in "type PlayerName Alex".
        pun.playername = Make("PlayerName").AddComponent<InputField>();
        pun.roomname = Make("RoomName").AddComponent<InputField>();
        pun.txtPhoton = Label("Status", "");
    }

    /// <summary>
    /// A 2 by 2 trigger at (x, y) that sends players to (tx, ty); UpdatePortal finds portals as
    /// "Portal" + n, so "Portal0" to "Portal2" must keep those names.
    /// </summary>
    static PortalScript Portal(string name, float x, float y, float tx, float ty)
    {
        GameObject go = Make(name, x, y);
        Box(go, 2, 2, true);
        var p = go.AddComponent<PortalScript>();
        p.x = tx;
        p.y = ty;
        return p;
    }

    static void Hub()
    {
        Common();
        foreach (string music in new[] { "MusiqueBackground", "MusiqueLv1", "MusiqueLv2", "MusiqueLv3" })
            Make(music).AddComponent<AudioSource>();
        // PlayerScript.GetHub finds the hub by the name "HubManager".
        GameObject manager = Make("HubManager", 0, 11);
        Box(manager, 3, 3, true);
        var hub = manager.AddComponent<Hub>();
        hub.PlayerPrefab = Host.FindPrefab("PlayerNb1");
        hub.txtReady = Label("TxtReady", "");
        Text timer = Label("Timer", "");
        timer.gameObject.AddComponent<TimerRe>().timerText = timer;
        // Of the hub sections, only Hub_level1_2 and Hub_level2_3 start active.
        hub.Hub_level1_1 = Make("Hub_level1_1", active: false);
        hub.Hub_level1_2 = Make("Hub_level1_2");
        hub.Hub_level1_3 = Make("Hub_level1_3", active: false);
        hub.Hub_level2_1 = Make("Hub_level2_1", active: false);
        hub.Hub_level2_2 = Make("Hub_level2_2", active: false);
        hub.Hub_level2_3 = Make("Hub_level2_3");
        hub.Hub_level2_4 = Make("Hub_level2_4", active: false);
        // The wall and the bridge share one spot; only the wall is active at first.
        hub.MurPont = Make("MurPont", 305, 91);
        hub.Pont = Make("Pont", 305, 91, active: false);
        hub.Bombom = Make("Bombom", 224, -20, active: false);

        Portal("Portal0", -40, -60, 263, 91);
        Portal("Portal1", -25, 30, 263, 91);
        Portal("Portal2", -200, -200, 224, -32);
        Portal("PortalBossLv2", 320, 91, 380, 225).BossLv2 = true;
        Portal("PortalBossLv3", 232, -32, 232, -40).BossLv3 = true;

        GameObject chest = Make("Chest", 270, 91);
        chest.AddComponent<PhotonView>();
        chest.AddComponent<Animator>();
        Box(chest, 1, 1, true);
        chest.AddComponent<ChestScript>();
        GameObject door = Make("Door", 285, 91);
        door.AddComponent<PhotonView>();
        door.AddComponent<Animator>();
        Box(door, 1, 4, false);
        door.AddComponent<DoorScript>();
        // PlayerScript sets endsalle2 when it enters a trigger with this tag.
        Box(Make("EndSalle2", 300, 91, tag: "EndSalle2"), 2, 4, true);

        GameObject shop = Make("SkinMerchant", -22, 11);
        Box(shop, 3, 3, true);
        var merchant = shop.AddComponent<SKinMerchant>();
        // The shop panels start hidden; the price labels are children of MenuSkin, so they show
        // with it.
        merchant.txtE = Make("TxtE", active: false);
        merchant.MenuSkin = Make("MenuSkin", active: false);
        merchant.RetourAuMenu = Make("RetourAuMenu", active: false);
        // The labels follow the skins order in PlayerScript: normal, helihat, oneeye, ship, squid,
        // tophat, ghost.
        merchant.normal = Label("PriceNormal", "", merchant.MenuSkin);
        merchant.helihat = Label("PriceHelihat", "", merchant.MenuSkin);
        merchant.oneeye = Label("PriceOneEye", "", merchant.MenuSkin);
        merchant.ship = Label("PriceShip", "", merchant.MenuSkin);
        merchant.squid = Label("PriceSquid", "", merchant.MenuSkin);
        merchant.tophat = Label("PriceTopHat", "", merchant.MenuSkin);
        merchant.ghost = Label("PriceGhost", "", merchant.MenuSkin);
    }

    /// <summary>The arena's and Tron's waiting panel, winner text and Leave button.</summary>
    static GameObject Lobby(out Text win, out GameObject leave)
    {
        GameObject panel = Make("Panel");
        Label("StartTEXT", "", panel);
        Label("LeaveTEXT", "", panel);
        Label("WaitForPlayer", "", panel);
        // The winner text and the Leave button stay hidden until StartManager.WIN turns them on;
        // the out parameters write straight into the manager's fields.
        win = Label("PanelWin", "");
        win.enabled = false;
        leave = Make("Leave", active: false);
        return panel;
    }

    static void Arena()
    {
        Common();
        var m = Make("StartManager").AddComponent<StartManagerPvp>();
        GameObject panel = Lobby(out m.panelWin, out m.Leave);
        // Four slot images, PlayerNb1 to PlayerNb4, under the waiting panel.
        for (int i = 1; i <= 4; i++) Make("PlayerNb" + i, 0, 0, panel).AddComponent<Image>();
        m.nbrPlayer = Label("NbrPlayer", "");
        m.PlayerPrefab = Host.FindPrefab("PlayerNb1");
        // Stays disabled until StartPlayer.StartGame enables it.
        Make("DamageCircle").AddComponent<DamageCircle>().enabled = false;
    }

    static void Tron()
    {
        Common();
        var m = Make("StartManager").AddComponent<StartManager>();
        Lobby(out m.panelWin, out m.Leave);
        m.PlayerPrefab = Host.FindPrefab("TronCycle");
        m.music = Make("Music").AddComponent<AudioSource>();
    }

    static void GameOver()
    {
        Common();
        GameObject manager = Make("GameOverManager");
        var t = manager.AddComponent<Trans>();
        t.GameOver = Label("GameOverText", "You lost");
        t.Diabe = Label("DiabeText", "You died of diabetes");
        manager.AddComponent<Empty5Sec>();
    }

    public static void Register()
    {
        if (registered) return;
        registered = true;
        // Prefabs come first because the scene builders look prefabs up by name.
        Prefabs();
        Host.RegisterScene("Menu", Menu);
        Host.RegisterScene("Menu-Option", Options);
        Host.RegisterScene("Menu-Multiplayer", Multiplayer);
        Host.RegisterScene("Hub", Hub);
        Host.RegisterScene("Arena_Pvp", Arena);
        Host.RegisterScene("Tron", Tron);
        Host.RegisterScene("GameOver", GameOver);
        Host.RegisterScene("Boomberman", () => { });
    }
}
