// The host's part: builds in code the objects that the scripts look up in each scene (see
// SCENES.md), with blank placeholders for art, and wires buttons as Unity's inspector would.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Tiled2Unity;

public static class Scenes
{
    /// <summary>The root objects the last builder made, for the example's listing.</summary>
    public static readonly List<GameObject> Roots = new List<GameObject>();

    /// <summary>
    /// These names become the player objects' names and the first three store items.
    /// </summary>
    public static readonly string[] Characters = { "Ssj Goku", "Ssj Gohan", "Ssj Trunks" };

    public static void Register()
    {
        Engine.AddScene("Main Scene", MainScene);
        // Every level from Level1 to Level{Library.Totallevel} uses the same builder, so all
        // levels share one layout.
        for (int i = 1; i <= Library.Totallevel; i++) Engine.AddScene("Level" + i, Level);
    }

    static GameObject Make(string name, GameObject parent, params Type[] types)
    {
        GameObject g = new GameObject(name, types);
        if (parent != null) g.transform.SetParent(parent.transform);
        else Roots.Add(g);
        return g;
    }

    static GameObject At(this GameObject g, float x, float y)
    {
        // The existing z is kept so only the 2D position changes.
        g.transform.localPosition = new Vector3(x, y, g.transform.localPosition.z);
        return g;
    }

    static GameObject Off(this GameObject g) { g.SetActive(false); return g; }

    static GameObject Box(this GameObject g, float w, float h, bool trigger = false)
    {
        BoxCollider2D b = g.AddComponent<BoxCollider2D>();
        b.size = new Vector2(w, h);
        b.isTrigger = trigger;
        return g;
    }

    static GameObject Layer(this GameObject g, string layer) { g.layer = LayerMask.NameToLayer(layer); return g; }

    /// <summary>Sets a serialized field, private ones included, as the inspector does.</summary>
    static void Set(object target, string field, object value)
    {
        // A misspelled field name makes GetField return null and SetValue throw a
        // NullReferenceException; Enemy uses this for its non-public MinSpeed and MaxSpeed.
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).SetValue(target, value);
    }

    static GameObject Label(string name, GameObject parent, string text = "")
    {
        // RectTransform is requested before Text so the label gets a UI transform.
        GameObject g = Make(name, parent, typeof(RectTransform), typeof(Text));
        g.GetComponent<Text>().text = text;
        return g;
    }

    static GameObject Btn(string name, GameObject parent, Action onClick, params Type[] types)
    {
        GameObject g = Make(name, parent, types);
        // The lambda adapts the Action to the UnityAction that AddListener expects.
        g.AddComponent<Button>().onClick.AddListener(() => onClick());
        return g;
    }

    /// <summary>
    /// The sprite carries only a name, which Show prints for an Image.
    /// </summary>
    static Sprite Blank(string name) { return new Sprite { name = name }; }

    /// <summary>
    /// Mono clip at 44100 samples per second; 0.2 seconds gives 8820 samples and 120 seconds gives
    /// 5292000.
    /// </summary>
    static AudioClip Clip(string name, float seconds) { return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false); }

    static void Audio(GameObject parent)
    {
        GameObject g = Make("Main Audio", parent, typeof(MainAudio));
        // Music is the first AudioSource on the object, started and looping at once; the click
        // clip goes on a second AudioSource.
        AudioSource music = g.AddComponent<AudioSource>();
        music.clip = Clip("Music", 120);
        music.loop = true;
        music.Play();
        g.AddComponent<AudioSource>().clip = Clip("Click", 0.2f);
    }

    static void Loading()
    {
        GameObject loading = Make("Loading", null, typeof(Loading));
        Label("Text", loading).Off();
        // Load hangs under Bg, and Bg and the Text both start inactive.
        Make("Load", Make("Bg", loading).Off());
    }

    static void Msgbox(GameObject ui)
    {
        GameObject g = Make("Msgbox", ui, typeof(Msgbox));
        // Animator and Image start disabled and Info starts inactive, so the box shows nothing
        // until Msgbox's own code turns them on.
        g.AddComponent<Animator>().enabled = false;
        g.AddComponent<Image>().enabled = false;
        Msgbox box = g.GetComponent<Msgbox>();
        GameObject info = Make("Info", g).Off();
        Label("Text", info);
        Btn("OK", info, box.BtOk, typeof(Image));
        Btn("Yes", info, box.BtYes, typeof(Image));
        Btn("No", info, box.BtNo, typeof(Image));
    }

    static void Sliders(GameObject parent, Action music, Action fx, Action level, Action damage)
    {
        // The new value is dropped; each handler is called with no argument on every change.
        Make("SliderMS", parent, typeof(Slider)).GetComponent<Slider>().onValueChanged.AddListener(v => music());
        Make("SliderSFX", parent, typeof(Slider)).GetComponent<Slider>().onValueChanged.AddListener(v => fx());
        Make("ShowLevel", parent, typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(v => level());
        Make("ShowDamage", parent, typeof(Toggle)).GetComponent<Toggle>().onValueChanged.AddListener(v => damage());
    }

    static void MainScene()
    {
        // Clearing first leaves only this scene's roots for Program's listing.
        Roots.Clear();
        GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(Ads));
        cam.tag = "MainCamera";
        // The main menu's Ads is set to FreeCoins; the level camera uses Revival.
        cam.GetComponent<Ads>().ADSAction = ADSActions.FreeCoins;
        Audio(null);
        GameObject ui = Make("UI", null, typeof(UI));
        UI uiScript = ui.GetComponent<UI>();

        GameObject buttons = Make("Buttons", ui, typeof(Buttons), typeof(Animator));
        Buttons bt = buttons.GetComponent<Buttons>();
        Make("Xet", buttons);
        GameObject gb = Make("GB", buttons, typeof(_Gb));
        Make("Sparks", buttons);
        GameObject play = Btn("Play", buttons, bt.OnLoadLevel);
        // _Gb's text2 is the Play button's label, which starts as "Play".
        gb.GetComponent<_Gb>().text2 = Label("Text", play, "Play").GetComponent<Text>();
        Btn("Store", buttons, bt.OnStore);
        Btn("Settings", buttons, bt.OnSettings);
        Btn("Free Coins", buttons, bt.OnFreeCoins);
        Btn("More Games", buttons, bt.OnMoreGames);
        Btn("Credit", buttons, bt.OnCredit);
        Btn("Share", buttons, uiScript.OnShare);
        Btn("Facebook", buttons, uiScript.OnFacebook);

        GameObject select = Make("Level Select", ui, typeof(LevelSelect), typeof(Animator));
        LevelSelect ls = select.GetComponent<LevelSelect>();
        // Each public Sprite field of LevelSelect gets a blank sprite named after the field.
        foreach (FieldInfo f in typeof(LevelSelect).GetFields())
            if (f.FieldType == typeof(Sprite)) f.SetValue(ls, Blank(f.Name));
        GameObject levels = Make("Levels", select);
        for (int i = 1; i <= 10; i++)
        {
            // The copy is needed because all lambdas would share the one loop variable i and see
            // 11 after the loop; slot gives Level (3) the value 3.
            int slot = i;
            GameObject level = Btn("Level (" + i + ")", levels, () => ls.OnLoadLevel(slot), typeof(Image));
            Label("Text", level);
            Make("Lock", level);
        }
        GameObject pages = Make("Pages", select);
        Make("Page (1)", pages, typeof(Image));
        Make("Page (2)", pages, typeof(Image));
        Btn("Next", select, () => ls.ChangedCurrentPage(1), typeof(Image));
        Btn("Back", select, () => ls.ChangedCurrentPage(-1), typeof(Image));
        // Close passes 0 to OnLoadLevel, while the level buttons pass 1 to 10.
        Btn("Close", select, () => ls.OnLoadLevel(0));

        GameObject storeObj = Make("Store", ui, typeof(Store), typeof(Animator));
        Store store = storeObj.GetComponent<Store>();
        store.PointReviewCharacters = new[] { 1f, 0.5f, 0f };
        store.WaitReview = 2;
        store.SpeedMoveCharacter = 0.9f;
        store.GreenButton = Blank("GreenButton");
        store.YellowButton = Blank("YellowButton");
        Label("Text", Make("Coins", storeObj));
        GameObject content = Make("Content", Make("ScrollRect", storeObj, typeof(ScrollRect)));
        // prices and items are matched by index, so Characters[0] shows "$0" and "Ssj Vegeta"
        // shows "Soon" on its BuyorSelected label.
        string[] prices = { "$0", "$5000", "$8000", "Soon" };
        string[] items = { Characters[0], Characters[1], Characters[2], "Ssj Vegeta" };
        for (int i = 0; i < items.Length; i++)
        {
            // item is copied per iteration so each button's lambda keeps its own name.
            string item = items[i];
            GameObject it = Make(item, content);
            Label("Text", Btn("BuyorSelected", it, () => store.BuyorSelected(item), typeof(Image)), prices[i]);
            Label("Level", it);
            Btn("Upgrade", it, () => store.Upgrade(item));
        }
        Btn("Close", storeObj, store.OnClose);

        GameObject settingsObj = Make("Settings", ui, typeof(Settings), typeof(Animator));
        Settings settings = settingsObj.GetComponent<Settings>();
        Sliders(settingsObj, settings.OnChangedMusic, settings.OnChangedSoundFx, settings.OnChangedShowLevel, settings.OnChangedShowDamage);
        Btn("Close", settingsObj, settings.OnClose);

        // Credit UI starts inactive, with its Close bound to CreditUI.Close.
        GameObject credit = Make("Credit UI", ui, typeof(CreditUI)).Off();
        Make("Content", credit, typeof(ScrollRect));
        Btn("Close", credit, credit.GetComponent<CreditUI>().Close);

        Msgbox(ui);
        Loading();
        Make("Alert", null, typeof(Alert), typeof(Text));
    }

    // ---------------------------------------------------------------- levels

    static readonly string[] BulletEffects = { "Dan tim", "Vang xoay 2", "Tron tim 3_2", "Vang skill", "Broly skill", "Dan_enemy", "Tron skill 2", "Green Skill", "Green Skill 2" };
    /// <summary>
    /// Every name here gets an EnemySkills component in Resources.
    /// </summary>
    static readonly string[] SkillEffects = { "Tia xanh kill 3", "Tia tim skill", "Tia vang nho", "Vang dai skill" };
    /// <summary>
    /// These names become bare effects that carry only Other.
    /// </summary>
    static readonly string[] BlankEffects = {
        "Trung don 1", "Hieu ung tan cong", "Plus Coins", "Dust jump", "Vang xoay 1", "Tron tim 2", "Tron tim 3_1", "Tron skill 1",
        "Effect xanh skill", "Black", "Tension Line", "Hieu ung nhanh", "Gohan Skill", "Vang skill 2", "Tron vang", "Vang skill to",
        "Tia sang vang to", "Tia sang trang", "Tia xanh skill 4", "Vang skill 3", "Tim skill", "Xanh cong skill", "Vang vua dai",
        "Xanh vua dai", "Tron xanh to Fx", "Tron xanh to" };

    static GameObject Effect(string name, params Type[] types)
    {
        // Made as a root and then removed from Roots, so effects never appear in the listing; each
        // one carries Other.
        GameObject g = Make(name, null, types);
        g.AddComponent<Other>();
        Roots.Remove(g);
        return g;
    }

    static GameObject Projectile(string name, params Type[] types)
    {
        // A projectile is an effect with a 0.5 by 0.5 trigger box, a Rigidbody2D and a child
        // Target one unit along local x.
        GameObject g = Effect(name, types).Box(0.5f, 0.5f, true);
        g.AddComponent<Rigidbody2D>();
        Make("Target", g).At(1, 0);
        return g;
    }

    /// <summary>The Effects/ resources, blank but for the scripts their callers need.</summary>
    static void Resources()
    {
        // Collects every resource first and registers them all at the end, so their order in the
        // list does not matter.
        List<GameObject> all = new List<GameObject>();
        all.Add(Effect("Dragon Ball", typeof(Dragonball)).Box(0.5f, 0.5f, true));
        foreach (string n in SkillEffects) all.Add(Effect(n, typeof(EnemySkills)));
        GameObject cell = Effect("Cell Skill", typeof(Bullet2));
        Bullet2 b2 = cell.GetComponent<Bullet2>();
        // Cell Skill's Body child is a _Bullet2 trigger, and End is an empty child beside it.
        b2.XDistance = 0.5f; b2.TimeRate = 0.05f; b2.TimeDestroy = 1;
        Make("Body", cell, typeof(_Bullet2)).Box(0.5f, 0.5f, true);
        Make("End", cell);
        all.Add(cell);
        all.Add(Effect("Janemba Skill", typeof(Bullet3)));
        all.Add(Effect("Leg Buu", typeof(Bullet3)));
        foreach (string n in BulletEffects)
        {
            GameObject g = Projectile(n, typeof(Bullet4));
            Bullet4 b4 = g.GetComponent<Bullet4>();
            b4.Speed = 8; b4.IndexSound = 19;
            all.Add(g);
        }
        all.Add(Effect("Green Skill Fx", typeof(Animator)));
        all.Add(Projectile("Dan", typeof(Bullet)));
        GameObject tia = Projectile("Tia dan", typeof(Bullet));
        tia.GetComponent<Bullet>().UntilFx = true;
        // The name passed here must match the Xanh xoay resource added a few lines below.
        tia.GetComponent<Bullet>().EffectExplosion = "Xanh xoay";
        all.Add(tia);
        all.Add(Effect("Xanh xoay", typeof(UntilEffect)).Box(4, 4, true));
        GameObject beam = Effect("Tia sang xanh to");
        // The 3-wide box is centred at x 1.5, so it spans from the beam's origin to x 3; IsPlayer
        // false sets the _Bullet2 on Body.
        Make("Body", beam, typeof(_Bullet2), typeof(Other)).Box(3, 0.5f, true).At(1.5f, 0).GetComponent<_Bullet2>().IsPlayer = false;
        all.Add(beam);
        all.Add(Effect("Xanh kill 2", typeof(Skill)));
        // The last entry is the Xanh kill 2 just added.
        all[all.Count - 1].GetComponent<Skill>().UsedFlash = true;
        foreach (string n in BlankEffects) all.Add(Effect(n));
        foreach (GameObject g in all)
        {
            // Each object is marked a prefab and then registered under Effects/ plus its name, so
            // Dan becomes Effects/Dan.
            Engine.Prefab(g);
            Engine.AddResource("Effects/" + g.name, g);
        }
    }

    static GameObject Player(string name, Characters c1, Characters c2)
    {
        GameObject p = Make(name, null, typeof(Rigidbody2D), typeof(Animator), typeof(SpriteRenderer), typeof(Controller),
            typeof(HealthManager), typeof(PowerManager), typeof(DamageManager), typeof(Attacks), typeof(Config));
        // The Player tag is how Program's Roots finds a player once one exists in the scene.
        p.tag = "Player";
        p.Layer("Player").Box(1, 2);
        p.GetComponent<Rigidbody2D>().freezeRotation = true;
        p.GetComponent<Rigidbody2D>().gravityScale = 3;
        Config cf = p.GetComponent<Config>();
        // Config switches the Animator between these two controllers when the form changes.
        cf.Anim1 = new RuntimeAnimatorController { name = name + " 1" };
        cf.Anim2 = new RuntimeAnimatorController { name = name + " 2" };
        cf.Character1 = c1;
        cf.Character2 = c2;
        // Each per-attack array has five entries matched by index; Config raises both MinusHealths
        // arrays by the character's level in Awake.
        cf.MinusHealths1 = new[] { 40, 50, 80, 100, 200 };
        cf.MinusHealths2 = new[] { 60, 70, 120, 150, 300 };
        // One array instance is shared by both forms, so changing an element changes it for both.
        cf.Distances1 = cf.Distances2 = new[] { 1.5f, 1.5f, 6f, 8f, 10f };
        cf.Knocks1 = cf.Knocks2 = new[] { 2f, 3f, 4f, 5f, 6f };
        cf._Effects1 = new[] { "Trung don 1", "Trung don 1", "Effect xanh skill", "Hieu ung nhanh", "Black" };
        cf._Effects2 = new[] { "Trung don 1", "Trung don 1", "Tension Line", "Hieu ung nhanh", "Black" };
        cf.Singletons1 = cf.Singletons2 = new[] { true, true, false, true, false };
        cf.RandomEffectPoints1 = cf.RandomEffectPoints2 = new[] { false, false, true, false, true };
        PowerManager pm = p.GetComponent<PowerManager>();
        pm.TotalPower = 100;
        // Five power costs, one for each of the five attacks in Config's arrays.
        pm.MinusPowers = new[] { 5, 5, 20, 25, 40 };
        pm.Default = new Material { name = "Default" };
        pm.MaxPower = new Material { name = "MaxPower" };
        Make("Bottom", p).At(0, -1);
        Make("Right", p).At(0.5f, 0);
        Make("KI", p).Off();
        GameObject lv = Label("Text", Make("Level", p).At(0, 1.5f));
        // Two Outline components are required because Config.ChangedLevelColors writes outlines[0]
        // and outlines[1].
        lv.AddComponent<Outline>();
        lv.AddComponent<Outline>();
        Make("Buff HP", p, typeof(ParticleSystem));
        Make("Revival", p, typeof(ParticleSystem));
        Make("Dead", p, typeof(ParticleSystem));
        Make("Sprites", p, typeof(SpriteRenderer));
        // Xet starts inactive and holds a 1.3-second clip.
        Make("Xet", p, typeof(AudioSource)).Off().GetComponent<AudioSource>().clip = Clip("Xet", 1.3f);
        // Removed from Roots and made a prefab; spawned copies get the (Clone) suffix, which
        // Config strips to look up the character's level.
        Roots.Remove(p);
        Engine.Prefab(p);
        return p;
    }

    /// <summary>
    /// Level sets this prefab before making any enemy, and Enemy hands it to each TakeHP; an enemy
    /// made earlier would get null.
    /// </summary>
    static GameObject DamageText;

    /// <summary>An enemy with its chase box: Trai, Phai, Tren and Duoi around it.</summary>
    public static GameObject Enemy(Enemys type, float x, float y = 0, string name = null)
    {
        // Positioned at x, y as a root with tag Enemy, layer Enemy and a 1 by 2 capsule.
        GameObject e = Make(name ?? type.ToString(), null, typeof(Rigidbody2D), typeof(Animator), typeof(AudioSource),
            typeof(EnemyHealth), typeof(EnemyDamage), typeof(EnemyAttacks), typeof(Enemy)).At(x, y);
        e.tag = "Enemy";
        e.Layer("Enemy");
        e.AddComponent<CapsuleCollider2D>().size = new Vector2(1, 2);
        e.GetComponent<Rigidbody2D>().freezeRotation = true;
        Enemy en = e.GetComponent<Enemy>();
        // The four chase-box objects are roots at world positions and do not move with the enemy;
        // for x 40, y 0, Trai sits at 32, Phai at 48, Tren at y 6 and Duoi at y -4.
        en.Trai = Make(e.name + " Trai", null).Layer("LRPoint").Box(1, 12).At(x - 8, y).transform;
        // Only Trai and Phai are put on the LRPoint layer; Tren and Duoi keep the default layer.
        en.Phai = Make(e.name + " Phai", null).Layer("LRPoint").Box(1, 12).At(x + 8, y).transform;
        en.Tren = Make(e.name + " Tren", null).Box(16, 1).At(x, y + 6).transform;
        en.Duoi = Make(e.name + " Duoi", null).Box(16, 1).At(x, y - 4).transform;
        Set(en, "MinSpeed", 2f);
        Set(en, "MaxSpeed", 3f);
        en.DistancePlayerX = 1.2f;
        en.DistancePlayerY = 0.5f;
        // Only these three kinds get IsAttackDefault true.
        en.IsAttackDefault = type == Enemys.Janemba || type == Enemys.FriezaGolden || type == Enemys.Beerus;
        EnemyHealth eh = e.GetComponent<EnemyHealth>();
        eh.TotalHealth = 300;
        eh.MinCoins = 10;
        eh.MaxCoins = 20;
        EnemyDamage ed = e.GetComponent<EnemyDamage>();
        // Five entries each, matched by index per attack.
        ed.Distaces = new[] { 6f, 1.5f, 1.5f, 6f, 6f };
        ed.Knocks = new[] { 3f, 2f, 2f, 4f, 4f };
        ed.Damages = new[] { 60, 30, 40, 80, 100 };
        ed._Effects = new[] { "Trung don 1", "Trung don 1", "Trung don 1", "Hieu ung tan cong", "Trung don 1" };
        e.GetComponent<EnemyAttacks>().EnemyName = type;
        Make("Right", e).At(0.6f, 0);
        Make("Bottom", e).At(0, -1);
        // The UI child sits 1.5 above the enemy, and the HealthBar child 1.2 above.
        Make("UI", e, typeof(TakeHP)).At(0, 1.5f).GetComponent<TakeHP>().Effect = DamageText;
        Make("Bar", Make("HealthBar", e).At(0, 1.2f));
        return e;
    }

    static void Level()
    {
        Roots.Clear();
        // Resources is built first, then the damage-text prefab that Enemy needs.
        Resources();
        DamageText = Make("Damage", null);
        // The prefab's Text child also carries _Text.
        Label("Text", DamageText).AddComponent<_Text>();
        Roots.Remove(DamageText);
        Engine.Prefab(DamageText);
        GameObject[] players = {
            Player(Characters[0], global::Characters.SsjGoku, global::Characters.SsjbGoku),
            Player(Characters[1], global::Characters.SsjGohan, global::Characters.SsjGohan),
            Player(Characters[2], global::Characters.SsjTrunks, global::Characters.SsjTrunks) };

        GameObject cam = Make("Main Camera", null, typeof(Camera), typeof(MainCamera), typeof(Ads), typeof(Parallaxing)).At(0, 2);
        cam.tag = "MainCamera";
        cam.GetComponent<Ads>().ADSAction = ADSActions.Revival;
        cam.GetComponent<MainCamera>().SmoothTimeX = cam.GetComponent<MainCamera>().SmoothTimeY = 0.2f;
        // LevelManager receives the three player prefabs in Characters order.
        Make("Level Manager", null, typeof(LevelManager)).GetComponent<LevelManager>().characters = players;
        Make("Point (0)", null);
        // Make returns the new child, so the chain builds Control Freak, CF2-Canvas, CF2-Panel,
        // Arcade-8-way-Joystick and Joystick-Hat from the outside in.
        Make("Joystick-Hat", Make("Arcade-8-way-Joystick", Make("CF2-Panel", Make("CF2-Canvas", Make("Control Freak", null)))));

        GameObject info = Make("Information", null, typeof(Information), typeof(Pause));
        Label("Text", Make("Coins", info));
        GameObject balls = Make("Balls", info, typeof(Animator));
        Label("Text", balls, "00");
        Make("Sprites", balls);
        GameObject hearts = Make("Hearts", info);
        Label("Text", hearts);
        Make("Mask", Make("Sprites", hearts));
        GameObject health = Make("HealthBar", info);
        Make("Life", health);
        Make("Thealth", health, typeof(Animator));
        GameObject power = Make("PowerBar", info);
        Make("TPower", power, typeof(Animator));
        Make("power1", power);
        Make("power2", power);
        // Lose Menu, Level Clear, Pause Menu and Settings all start inactive under Information.
        GameObject lose = Make("Lose Menu", info, typeof(Lose)).Off();
        Lose l = lose.GetComponent<Lose>();
        Btn("Continue", lose, l.OnContinueGame);
        Make("Lamp1", lose);
        Btn("Resume", lose, l.OnResumeGame);
        Btn("Exit", lose, l.OnExitGame);
        GameObject clear = Make("Level Clear", info, typeof(LevelClear), typeof(Animator)).Off();
        LevelClear lc = clear.GetComponent<LevelClear>();
        lc.Star_0_0 = Blank("Star_0_0");
        lc.Star_1_1 = Blank("Star_1_1");
        Label("TotalKill", clear);
        Label("Bonus", clear);
        // Three stars, each with an inactive Fx Star child.
        for (int i = 1; i <= 3; i++) Make("Fx Star", Make("Star" + i, clear, typeof(Image))).Off();
        Btn("Gift", clear, lc.ShowRewardAds).Off();
        Btn("Reload", clear, lc.OnReload);
        Btn("Next", clear, lc.OnNext);
        Btn("Main", clear, lc.OnMainScene);
        GameObject pauseMenu = Make("Pause Menu", info).Off();
        GameObject settings = Make("Settings", info, typeof(Settingingame)).Off();
        Settingingame sg = settings.GetComponent<Settingingame>();
        Btn("Resume", pauseMenu, info.GetComponent<Pause>().OnPause);
        Btn("Settings", pauseMenu, sg.OnOpen);
        // These sliders do nothing on change; the in-game settings act only through Apply and
        // Cancel.
        Sliders(settings, () => { }, () => { }, () => { }, () => { });
        Btn("Apply", settings, sg.ApplySettings);
        Btn("Cancel", settings, sg.OnCancel);

        Make("Alert", null, typeof(Alert), typeof(Text));
        Loading();
        GameObject sound = Make("Sound Manager", null, typeof(SoundManager));
        // 21 half-second clips and six AudioSources are added to the Sound Manager.
        AudioClip[] clips = new AudioClip[21];
        for (int i = 0; i < clips.Length; i++) clips[i] = Clip("Sound " + i, 0.5f);
        sound.GetComponent<SoundManager>().Clips = clips;
        for (int i = 0; i < 6; i++) sound.AddComponent<AudioSource>();
        Audio(null);
        Make("Effects", null, typeof(Effects));
        GameObject flash = Make("FlashLight", null, typeof(FlashLight));
        flash.tag = "FlashLight";
        Make("Image", flash, typeof(Image)).Off();
        GameObject limit = Make("Limit Map", null);
        // The walls enclose x -100 to 400; Top and Bottom are 600 wide, centred at 150, so they
        // span x -150 to 450 at y 20 and -10.
        Make("Left", limit).Box(1, 40).At(-100, 5);
        Make("Right", limit).Box(1, 40).At(400, 5);
        Make("Top", limit).Box(600, 1).At(150, 20);
        Make("Bottom", limit).Box(600, 1).At(150, -10);
        // The ground leaves a pit over "Check Dead" between the save point and the left wall.
        Make("Ground", null).Layer("Ground").Box(526, 1).At(187, -1.5f).tag = "Ground";
        // The first ground spans x -76 to 450 and this one x -150 to -84, leaving a gap from -84
        // to -76 with Check Dead below it at y -6.
        Make("Ground", null).Layer("Ground").Box(66, 1).At(-117, -1.5f).tag = "Ground";

        // Pickups and hazards, left of the start.
        for (int i = 0; i < 7; i++) Make("Dragon Ball", null, typeof(Dragonball)).Box(0.5f, 0.5f, true).At(6 + 2 * i, 4);
        Make("Senzu", null, typeof(Senzu)).Box(0.5f, 0.5f, true).At(-4, 0);
        Make("Senzu Red", null, typeof(SenzuRed), typeof(SpriteRenderer)).Box(0.5f, 0.5f, true).At(-7, 0)
            .AddComponent<AudioSource>().clip = Clip("Senzu Red", 1);
        Make("Check Dead", null, typeof(CheckDead)).Box(600, 1, true).At(150, -6);
        Make("Camp Fire", null, typeof(CampFire)).Box(1, 1, true).At(-10, 0);
        // Water carries both Water and CampFire.
        GameObject water = Make("Water", null, typeof(Water), typeof(CampFire)).Box(2, 1, true).At(-14, 0);
        Make("Wave", water);
        GameObject fire = Make("Fire", null, typeof(Fire), typeof(Rigidbody2D)).Box(0.5f, 0.5f, true).At(-18, 3);
        Fire f = fire.GetComponent<Fire>();
        f.MinSpeed = 1; f.MaxSpeed = 2; f.Damage = 50; f.Effect = "Hieu ung tan cong";
        Make("Check", fire).At(0, -0.5f);
        // A trigger tagged Fire sits 3 above the Fire object.
        Make("Fire Top", null).Box(1, 1, true).At(-18, 6).tag = "Fire";
        GameObject bird = Make("Bird", null, typeof(Bird), typeof(Rigidbody2D)).Layer("Bird").Box(0.8f, 0.5f, true).At(40, 5);
        // A negative x scale mirrors the bird horizontally.
        bird.transform.localScale = new Vector3(-1, 1, 1);
        Bird b = bird.GetComponent<Bird>();
        b.Speed = 3; b.TimeDestroy = 20; b.Damage = 40;

        // Enemies, one for each kind, right of the start.
        Array kinds = Enum.GetValues(typeof(Enemys));
        // One enemy per Enemys value, 25 apart from x 40, so the third value stands at x 90.
        for (int i = 0; i < kinds.Length; i++) Enemy((Enemys)kinds.GetValue(i), 40 + 25 * i);
        // The inactive Raditz (1) at x -70 is the object listed in Optimization, RockMove and
        // Rocks below.
        GameObject hidden = Enemy(Enemys.Raditz, -70, 0, "Raditz (1)").Off();

        // Walking left from the start, a player meets these triggers in order: Optimization at
        // -22, Call Op at -24, Open Objs at -26, Rocks at -45, Big Optimization at -50 and Save
        // Point at -55.
        GameObject opt = Make("Optimization", null, typeof(Optimization)).Box(1, 6, true).At(-22, 0);
        opt.GetComponent<Optimization>().Objs = new[] { hidden };
        Make("Call Op", null, typeof(CallOp)).Box(1, 6, true).At(-24, 0).GetComponent<CallOp>().otz = opt.GetComponent<Optimization>();
        // Rock Move starts inactive at -30 and is listed in Open Objs; its target at -40 is tagged
        // RockMove.
        GameObject rock = Make("Rock Move", null, typeof(RockMove), typeof(Animator)).Box(1, 1).Box(1, 1).At(-30, 0).Off();
        RockMove rm = rock.GetComponent<RockMove>();
        GameObject target = Make("Rock Target", null).Box(1, 1, true).At(-40, 0);
        target.tag = "RockMove";
        rm.RockTarget = target.transform;
        rm.Speed = 0.01f;
        rm.Objs = new[] { hidden };
        Make("Open Objs", null, typeof(OpenObjs)).Box(1, 6, true).At(-26, 0).GetComponent<OpenObjs>().Objs = new[] { rock };
        GameObject rocks = Make("Rocks", null, typeof(Rocks)).Box(1, 6, true).At(-45, 0);
        Make("Rock", rocks).Off();
        rocks.GetComponent<Rocks>().objs = new[] { hidden };
        GameObject big = Make("Big Optimization", null, typeof(BigOptimization)).Box(2, 6, true).At(-50, 0);
        BigOptimization bo = big.GetComponent<BigOptimization>();
        bo.BaiQuai = Make("Bai Quai", null).At(-60, 0);
        // The chained assignment sets all three flags true.
        bo.Trai = bo.Phai = bo.Trai1 = true;
        Make("Optimization Manager", null, typeof(OptimizationManager)).GetComponent<OptimizationManager>().BigOptimizations = new[] { bo };
        Make("Save Point", null, typeof(SavePoint)).Box(1, 6, true).At(-55, 0).GetComponent<SavePoint>().LinkBigOptimization = big;

        GameObject helper = Make("Launch", null, typeof(Launch), typeof(Animator), typeof(Rigidbody2D)).Layer("Launch").Box(1, 2).At(3, 0);
        Make("CloudSpeak", helper);
        GameObject mountains = Make("Mountains", null), clouds = Make("Clouds", null);
        // Both backgrounds are tagged BackGround; their z values, -0.5 and -0.2, place them at
        // different depths.
        mountains.tag = clouds.tag = "BackGround";
        mountains.transform.localPosition = new Vector3(0, 0, -0.5f);
        clouds.transform.localPosition = new Vector3(0, 3, -0.2f);
        TileAnimator ta = Make("Tile", null, typeof(MeshRenderer), typeof(TileAnimator)).GetComponent<TileAnimator>();
        ta.StartTime = 0.25f; ta.Duration = 0.25f; ta.TotalAnimationTime = 1;
        GameObject layer = Make("Map Layer", null, typeof(MeshRenderer), typeof(TiledInitialShaderProperties));
        layer.GetComponent<MeshRenderer>().material = new Material("_Color");
        layer.GetComponent<TiledInitialShaderProperties>().InitialOpacity = 0.5f;
    }
}
