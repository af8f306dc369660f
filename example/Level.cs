using LANRIDOR;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does the part of a level's scene: the player with its abilities on child objects, its trigger
/// and mouth, the ability buttons with their cool-down marks, stat bars, the scene's managers and
/// the prefabs, and the things that come in reach. Sprites and sounds are blank placeholders.
/// </summary>
public class Level
{
    public Player player;
    public PlayerTriggerCollider trigger;
    public Transform mouth;
    public Health health;
    public Satiety satiety;
    public Heat heat;
    public Endurance endurance;
    public AttackAbility attack;
    public EatAbility eat;
    public GrabAbility grab;
    public GetAllysAbility group;
    public JumpAbility jump;
    public MakeChildAbility makeChild;
    public GameObject canvas;

    /// <summary>
    /// Loads the level and builds its scene. The player wakes at the first Play, as a whole.
    /// </summary>
    public Level(int index)
    {
        Application.LoadLevel(index);
        canvas = new GameObject("Canvas");
        new GameObject("UI").AddComponent<UIController>().progressBar = Make("ProgressBar", canvas.transform).AddComponent<Image>();
        new GameObject("GameManager").AddComponent<GameManager>();
        new GameObject("AimControl").AddComponent<AimControl>().homes = new[] { new GameObject("Home").transform };
        new GameObject("GamePrefabs").AddComponent<GamePrefabs>().allys = new[] { Animal(GameObject.Prefab("Ally"), false).gameObject };

        var root = new GameObject("Player");
        root.SetActive(false);
        player = root.AddComponent<Player>();
        player.animator = root.AddComponent<Animator>();
        player.audioSource = root.AddComponent<AudioSource>();
        root.AddComponent<Rigidbody>();
        trigger = Make("Trigger", root.transform).AddComponent<PlayerTriggerCollider>();
        mouth = Make("Mouth", root.transform).transform;
        mouth.localPosition = new Vector3(0, 0.5f, 1);

        health = Stat<Health>("Health");
        satiety = Stat<Satiety>("Satiety");
        heat = Stat<Heat>("Heat");
        endurance = Stat<Endurance>("Endurance");
        Ability<MoveAbility>("Move");
        makeChild = Ability<MakeChildAbility>("MakeChild");
        attack = Active<AttackAbility>("Attack");
        eat = Active<EatAbility>("Eat");
        eat.trigger = trigger;
        grab = Active<GrabAbility>("Grab");
        grab.triggerCollider = trigger;
        grab.mouth = mouth;
        grab.buttonImage = grab.button.GetComponent<Image>();
        grab.grabSprite = grab.buttonSprite;
        grab.releaseSprite = new Sprite { name = "release" };
        grab.feedSprite = new Sprite { name = "feed" };
        grab.presentPrefab = GameObject.Prefab("Present");
        group = Active<GetAllysAbility>("Group");
        group.triggerCollider = trigger;
        jump = Active<JumpAbility>("Jump");
    }

    public static GameObject Make(string name, Transform parent)
    {
        var go = new GameObject(name);
        go.transform.parent = parent;
        return go;
    }

    public T Ability<T>(string name) where T : Ability, new()
    {
        return Make(name, player.transform).AddComponent<T>();
    }

    public T Stat<T>(string name) where T : StatAbility, new()
    {
        var stat = Ability<T>(name);
        stat.type = PassiveAbility.RefreshType.None;
        stat.statBar = Make(name + "Bar", canvas.transform).AddComponent<StatBar>();
        stat.statBar.gameObject.AddComponent<Image>();
        return stat;
    }

    public T Active<T>(string name) where T : ActiveAbility, new()
    {
        var ability = Ability<T>(name);
        ability.button = Make(name + "Button", canvas.transform).AddComponent<Button>();
        ability.buttonSprite = ability.button.gameObject.AddComponent<Image>().sprite = new Sprite { name = name };
        ability.actionSound = new AudioClip { name = name };
        Make("CoolDown", ability.button.transform).AddComponent<btnCd>();
        return ability;
    }

    /// <summary>
    /// An "ally"-tagged animal; a child has a ChildAbility, switched on.
    /// </summary>
    public static Animal Animal(GameObject root, bool child)
    {
        root.tag = "ally";
        root.SetActive(false);
        root.AddComponent<Collider>();
        var animal = root.AddComponent<Animal>();
        Make("Ally", root.transform).AddComponent<AllyAbility>();
        Make("Health", root.transform).AddComponent<Health>();
        if (child)
        {
            Make("Child", root.transform).AddComponent<ChildAbility>();
        }
        root.SetActive(true);
        return animal;
    }

    public static GameObject Item(string tag)
    {
        var item = new GameObject(tag) { tag = tag };
        item.AddComponent<Collider>();
        return item;
    }

    public static Food Food(string tag)
    {
        var food = Item(tag).AddComponent<Food>();
        food.isSpecial = tag == "specialFood";
        return food;
    }

    public void Enter(GameObject item)
    {
        trigger.gameObject.SendMessage("OnTriggerEnter", item.GetComponent<Collider>());
    }

    public void Exit(GameObject item)
    {
        trigger.gameObject.SendMessage("OnTriggerExit", item.GetComponent<Collider>());
    }

    public void Play(int frames)
    {
        player.gameObject.SetActive(true);
        Application.RunFrames(frames);
    }
}
