// The host's scene table: each scene makes the game's components and wires their inspector
// fields as the scene would. Fields left empty get blank placeholders; fields typed as a scene
// component point at that component; the few objects that must be one are wired by hand.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using CodeStage.AntiCheat.Examples;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    static readonly Assembly Game = typeof(Prefs).Assembly;

    /// <summary>Array lengths where the code gives them a meaning; others get DefaultLength.</summary>
    static readonly Dictionary<string, int> Lengths = new Dictionary<string, int>
    {
        { "Item.foodArr", 47 }, { "Egg.eggImageArr", 4 }, { "Egg.startPos", 2 },
        { "Egg.finishPos", 2 }, { "Egg.popupImage", 2 }, { "Trophy.troBtnActive", 8 }, { "Trophy.troText", 8 }, { "Trophy.diaStartPos", 15 }, { "Factory.treasureBtn", 9 },
        { "SoundManager.BG", 5 }, { "BGMItem.buyBtn", 5 }, { "BGMItem.selectBtn", 5 }, { "BGMItem.selectText", 5 },
        { "BackGround.bgSpArr_0", 5 }, { "BackGround.bgSpArr_1", 5 }, { "BackGround.backImage", 2 },
        { "Paradise.resultSp", 10 }, { "Paradise.dia", 5 }, { "Paradise.readyText", 2 }, { "Paradise.bar", 2 },
        { "Paradise.barText", 2 }, { "Paradise.diaStartPos", 1 }, { "Tutorial.fingerPos", 6 },
        { "UnityAdsHelper.BtnArr", 2 }, { "UnityAdsHelper.BtnArr2", 2 }, { "UnityAdsHelper.BtnText", 2 }, { "UnityAdsHelper.freeText", 2 },
    };
    const int DefaultLength = 60;
    const int Doves = 60;

    public static void Register()
    {
        Engine.Scenes["TitleScene"] = Title;
        Engine.Scenes["LoadingScene"] = Loading;
        Engine.Scenes["GameScene"] = GameScene;
        Engine.Scenes["Paradise"] = ParadiseScene;
        Engine.Scenes["MiniGameScene"] = MiniGameScene;
    }

    static GameObject MainCamera()
    {
        GameObject cam = new GameObject("Main Camera") { tag = "MainCamera" };
        cam.AddComponent<Camera>();
        cam.transform.position = new Vector3(0, 0, -10);
        return cam;
    }

    static void Title()
    {
        MainCamera();
        WireAll(new GameObject("TitleScene").AddComponent<TitleScene>());
    }

    /// <summary>The loading scene's script is not in this project: it leads on to GameScene.</summary>
    static void Loading()
    {
        MainCamera();
        new GameObject("Loading").AddComponent<LoadingScreen>();
    }

    /// <summary>The arcade's scene holds no code of this project.</summary>
    static void MiniGameScene()
    {
        MainCamera();
        Debug.Log("MiniGameScene holds no code of this project: an empty scene.");
    }

    static void ParadiseScene()
    {
        GameObject cam = MainCamera();
        cam.AddComponent<AudioSource>();
        MiniGameSoundManager sound = cam.AddComponent<MiniGameSoundManager>();
        Paradise paradise = new GameObject("Paradise").AddComponent<Paradise>();
        paradise.dovePrefab = new GameObject[Doves];
        for (int i = 0; i < Doves; i++)
        {
            GameObject dove = new GameObject("ParadiseDove" + (i + 1));
            dove.AddComponent<SpriteRenderer>();
            Child(dove, "eat").AddComponent<SpriteRenderer>();
            paradise.dovePrefab[i] = Engine.MakeAsset(dove);
        }
        paradise.warning = Placeholder("Paradise.warning").AddComponent<CanvasGroup>();
        WireAll(sound, paradise);
        foreach (GameObject panel in new[] { paradise.infoPanel, paradise.resultPanelSuccess, paradise.resultPanelFail }) panel.SetActive(false);
        foreach (GameObject d in paradise.dia) d.SetActive(false);
    }

    static void GameScene()
    {
        MainCamera();
        new GameObject("coinCanvas");
        new GameObject("coinTextCanvas");

        Prefs prefs = Scene<Prefs>("PlayerPrefs");
        Scene<UnityAdsHelper>("UnityAdsManager");
        Egg egg = Scene<Egg>("EggIdle");
        egg.tag = "EGG";
        egg.gameObject.AddComponent<SpriteRenderer>();
        egg.gameObject.AddComponent<CircleCollider2D>().radius = 0.5333334f;
        // The egg's entry animation sends AniStart when it ends.
        Animator eggAnimator = egg.gameObject.AddComponent<Animator>();
        eggAnimator.enableEvent = "AniStart";
        eggAnimator.enableEventDelay = 0.5f;
        // The egg's reward label: two Texts, outline and fill.
        egg.eggTextPrefab = Placeholder("Egg.eggTextPrefab");
        Child(egg.eggTextPrefab, "Egg.eggText[0]").AddComponent<Text>();
        Child(egg.eggTextPrefab, "Egg.eggText[1]").AddComponent<Text>();
        Scene<SoundManager>("SoundManager").gameObject.AddComponent<AudioSource>();
        Item item = Scene<Item>("Item");
        item.mimicActive = Placeholder("Item.mimicActive");
        Child(item.mimicActive, "mimic_idle_1").AddComponent<ItemAni>();
        MutantDove book = Scene<MutantDove>("MutantDove");
        book.dogamPanel = Placeholder("Panels.dogamPanel");
        book.dogamPanel.AddComponent<ScrollRect>();
        foreach (Type t in new[] { typeof(Food), typeof(DoveMove), typeof(DoveBuy), typeof(Trophy), typeof(Panels), typeof(AdMob),
            typeof(GageBar), typeof(BackGround), typeof(GoldItem), typeof(Factory), typeof(Setting), typeof(CloudManager),
            typeof(Purchaser), typeof(Review), typeof(MiniGame), typeof(TestScript), typeof(TestShare), typeof(Tutorial),
            typeof(SpeedHack), typeof(FoodAuto), typeof(BGMItem) })
        {
            new GameObject(t.Name).AddComponent(t);
        }
        // The auto-feed gauge runs FoodAuto; the shop shows it once auto food is bought.
        item.foodAutoActive = Find<FoodAuto>().gameObject;
        item.foodAutoActive.SetActive(false);

        prefs.eggPrefab = egg.gameObject;
        prefs.eggTr = egg.transform;
        Panels panels = Find<Panels>();
        panels.dogamPanel = book.dogamPanel;
        Share(panels, "cupidOnPanel", prefs, "cupidOnPanel");
        Share(panels, "firstFreeDIA", prefs, "firstFreeDIA");
        Share(panels, "BOLad", prefs, "BOLAD");
        Share(panels, "dogamPopupPanel", prefs, "dogamPopup");
        Share(panels, "abilityPanel", book, "abilityPanel");
        Share(panels, "dovebuyPanel", Find<DoveBuy>(), "doveBuyPanel");
        Share(panels, "settingPanel", Find<Setting>(), "settingPanel");
        Share(panels, "couponPanel", Find<Setting>(), "couponPanel");
        Share(panels, "reviewPanel", Find<Review>(), "reviewPanel");
        Share(panels, "goodPanel", Find<Review>(), "goodPanel");
        Share(panels, "shurikenPanel", Find<Review>(), "shurikenPanel");
        Share(panels, "minigamePanel", Find<MiniGame>(), "miniGamePanel");
        Share(panels, "factoryPanel", Find<Factory>(), "treasurePanel");
        Share(panels, "cloudPanel", Find<CloudManager>(), "popupPanel");
        prefs.warning = Placeholder("Prefs.warning").AddComponent<CanvasGroup>();

        // The feather popup (with its Text) and coin image that every dove clones for itself.
        GameObject coinPlus = new GameObject("coinPlus");
        Child(coinPlus, "Text").AddComponent<Text>();
        Engine.MakeAsset(coinPlus);
        GameObject coinImage = Engine.MakeAsset(new GameObject("coinImage"));
        prefs.dovePrefab = new GameObject[Doves];
        for (int i = 0; i < Doves; i++)
        {
            GameObject dove = new GameObject("Dove" + (i + 1)) { tag = "DOVE" + (i + 1) };
            DoveEat eat = dove.AddComponent<DoveEat>();
            dove.AddComponent<Sorting>();
            dove.AddComponent<BoxCollider2D>().size = new Vector2(0.6f, 0.6f);
            eat.dove_0 = Child(dove, "dove_0");
            eat.dove_1 = Child(dove, "dove_1");
            eat.dove_0.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "dove" + (i + 1) + "_0" };
            eat.dove_1.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "dove" + (i + 1) + "_1" };
            eat.coinPlus = coinPlus;
            eat.coinImage = coinImage;
            prefs.dovePrefab[i] = Engine.MakeAsset(dove);
        }
        Food food = Find<Food>();
        food.foodPrefab = Enumerable.Range(1, 47).Select(i => Engine.MakeAsset(new GameObject("food" + i))).ToArray();
        food.paticle = Engine.MakeAsset(new GameObject("paticle"));
        DoveMove move = Find<DoveMove>();
        move.smoke = Engine.MakeAsset(new GameObject("smoke"));
        move.fire = Engine.MakeAsset(new GameObject("fire"));
        prefs.heartPrefab = Engine.MakeAsset(new GameObject("heartPrefab"));
        prefs.HeartPos = Engine.MakeAsset(new GameObject("HeartPos"));

        WireAll(Engine.SceneObjects.SelectMany(g => g.GetComponents<MonoBehaviour>()).ToArray());
        egg.popup.SetActive(false);
        foreach (GameObject g in egg.startPos) g.SetActive(false);
        // The tutorial panel starts hidden: Prefs shows it for the tutorial's steps, later for tips.
        prefs.tutoActive.SetActive(false);
        // Treasures not yet found are hidden; Factory shows the ones saved.
        foreach (GameObject g in Find<Factory>().treasureBtn) g.SetActive(false);
        // The sold-out covers of the no-ads and mutant-dove buttons, and Review's flying diamond, show only when used.
        Purchaser shop = Find<Purchaser>();
        foreach (GameObject g in new[] { shop.noAdsBtnFalse, shop.mutantdoveBtnFalse, Find<Review>().dia }) g.SetActive(false);
        // The ad buttons' lock covers show only while a cooldown runs; a track's select button only once it is owned.
        foreach (GameObject g in Find<UnityAdsHelper>().BtnArr2.Concat(Find<BGMItem>().selectBtn)) g.SetActive(false);
        // The item shop's helpers and the effects they play show only once bought or played.
        GageBar gage = Find<GageBar>();
        foreach (GameObject g in new[] { item.rabbit, item.rabbitAttack, item.hamsterIdle, item.hamsterJump, item.beaverActive,
            item.mimicActive, item.lightActive, item.beaverTimeText, item.moveOnOffBtn, item.plusOnOffBtn, item.dia.gameObject,
            gage.mimicPos, gage.beaverPos, gage.cupidPos, gage.cupidOnOff }) g.SetActive(false);
    }

    /// <summary>A scene object of its own holding one game component.</summary>
    static T Scene<T>(string name) where T : MonoBehaviour, new()
    {
        return new GameObject(name).AddComponent<T>();
    }

    public static T Find<T>() where T : Component
    {
        return Engine.SceneObjects.Select(g => g.GetComponent<T>()).FirstOrDefault(c => c != null);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.SetParent(parent.transform, false);
        return child;
    }

    static GameObject Placeholder(string name)
    {
        GameObject g = new GameObject(name);
        // Panels and popups start hidden, as they are in the scene.
        string n = name.ToLowerInvariant();
        if (n.Contains("panel") || n.Contains("popup") || n.Contains("bolad") || n.Contains("firstfreedia")) g.SetActive(false);
        return g;
    }

    static void Share(object from, string fromField, object to, string toField)
    {
        FieldInfo f = from.GetType().GetField(fromField), t = to.GetType().GetField(toField);
        object value = f.GetValue(from);
        if (value == null)
        {
            value = Make(f.FieldType, from.GetType().Name + "." + fromField);
            f.SetValue(from, value);
        }
        t.SetValue(to, value);
    }

    static void WireAll(params MonoBehaviour[] behaviours)
    {
        foreach (MonoBehaviour mb in behaviours) Wire(mb);
    }

    /// <summary>Fills each empty inspector field of a script as the scene's inspector would.</summary>
    static void Wire(MonoBehaviour mb)
    {
        Type type = mb.GetType();
        if (type.Assembly != Game) return;
        foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
        {
            if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
            if (f.GetValue(mb) != null && !(f.GetValue(mb) is UnityEngine.Object o && o == null)) continue;
            string key = type.Name + "." + f.Name;
            object value = f.FieldType.IsArray
                ? MakeArray(f.FieldType.GetElementType(), key, Lengths.TryGetValue(key, out int n) ? n : DefaultLength)
                : Make(f.FieldType, key);
            if (value != null) f.SetValue(mb, value);
        }
    }

    static Array MakeArray(Type element, string key, int length)
    {
        if (element.IsAbstract) return null;
        Array array = Array.CreateInstance(element, length);
        if (element == typeof(string)) return array;
        for (int i = 0; i < length; i++)
        {
            object item = Make(element, key + "[" + i + "]");
            if (item != null) array.SetValue(item, i);
        }
        return array;
    }

    static object Make(Type type, string name)
    {
        // A UI object: its GameObject carries an Image, which some scripts fetch.
        if (type == typeof(GameObject)) return Placeholder(name).AddComponent<Image>().gameObject;
        if (type.IsAbstract) return null;
        if (typeof(Component).IsAssignableFrom(type))
        {
            if (type.Assembly == Game) return Engine.SceneObjects.Select(g => g.GetComponent(type)).FirstOrDefault(c => c != null);
            if (typeof(Transform).IsAssignableFrom(type)) return Placeholder(name).transform;
            return Placeholder(name).AddComponent(type);
        }
        if (typeof(UnityEngine.Object).IsAssignableFrom(type))
        {
            UnityEngine.Object asset = (UnityEngine.Object)Activator.CreateInstance(type);
            asset.name = name;
            return asset;
        }
        return null;
    }
}

/// <summary>The loading scene's own script (not in this project): it leads on to GameScene.</summary>
public class LoadingScreen : MonoBehaviour
{
    void Start()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene("GameScene");
    }
}
