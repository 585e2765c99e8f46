// The example's scene code: builds the game's one scene from the real classes, with each field set
// and each control wired to the menu's handler as the Inspector would, and runs the first frame.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Scene
{
    /// <summary>
    /// This is the order in which Print and the tests list bindings. Each name also needs a public
    /// field named "keybindingbutton" plus the name on SettingsMenuChanges; otherwise the
    /// reflection below gets null and throws.
    /// </summary>
    public static readonly string[] keys = { "forward", "back", "left", "right", "pauseresume", "ocib", "ocrlb" };

    public GameObject panel, popup, obstacle, trigger, player, box;
    public GameManager gameManager;
    public startrun launch;
    public SettingsMenuChanges menu;
    public AudioSource music;
    public audiomanagerEffects effects;
    public UnlockableObstacleTrigger unlocker;
    // The buttons a command clicks, by the command's word or the key's name.
    public readonly Dictionary<string, Button> buttons = new Dictionary<string, Button>();

    public static Scene Build()
    {
        var s = new Scene();
        // Engine.Frame wakes behaviours in creation order, so on the first frame GameManager's
        // Awake runs before the menu's.
        s.gameManager = new GameObject("GameManager").AddComponent<GameManager>();

        var musicobject = new GameObject("audiomanagers");
        musicobject.AddComponent<audiomanagers>();
        // The music source shares its object with the audiomanagers component and plays, looping,
        // from the start.
        s.music = musicobject.AddComponent<AudioSource>();
        s.music.clip = new AudioClip("Music", 120f);
        s.music.loop = true;
        s.music.Play();

        s.effects = new GameObject("audiomanagerEffects").AddComponent<audiomanagerEffects>();
        // Order matters: Print reads the first sound's volume, and the tests expect the unlock
        // sound at index 1.
        s.effects.sounds = new[] { Effect("LevelComplete", 2f), Effect("ObstacleUnlocked/Locked", 1f) };

        s.launch = new GameObject("startrun").AddComponent<startrun>();
        var canvas = new GameObject("Canvas");
        var visible = canvas.AddComponent<settingsmenuvisible>();
        // One object serves as both startrun's Startrun and settingsmenuvisible's SettingsMenu.
        // Every control below is created under it, so hiding it makes them all inactive in the
        // hierarchy.
        s.panel = s.launch.Startrun = visible.SettingsMenu = new GameObject("SettingsMenu", canvas);
        var menu = s.menu = s.panel.AddComponent<SettingsMenuChanges>();
        s.Click("open", canvas, visible.OpenSettingsMenu);
        s.Click("close", s.panel, visible.CloseSettingsMenu);

        // The popup sits under the panel and starts hidden.
        s.popup = menu.ConfirmationUI = new GameObject("ConfirmationUI", s.panel);
        s.popup.SetActive(false);
        s.Click("reset", s.panel, menu.ToggleConfirmationUI);
        s.Click("yes", s.popup, menu.ResetSettingsToDefault);
        s.Click("no", s.popup, menu.No);
        s.Click("test", s.panel, menu.TestEffectsVolume);
        s.Click("apply", s.panel, menu.Applyfirstsettings);
        s.Click("cancel", s.panel, menu.CancelAssignment);

        menu.message = new GameObject("message", s.panel).AddComponent<Text>();
        menu.message.enabled = false;
        foreach (var key in keys)
        {
            var button = s.Click(key, s.panel);
            var label = new GameObject("label", button.gameObject).AddComponent<TMP_Text>();
            // SendText receives this button's label before StartAssignment receives the key name.
            // Each closure captures its own loop iteration's key and label.
            button.onClick.AddListener(() => menu.SendText(label));
            button.onClick.AddListener(() => menu.StartAssignment(key));
            typeof(SettingsMenuChanges).GetField("keybindingbutton" + key).SetValue(menu, button);
        }

        menu.musicslider = Control<Slider>("musicslider", s.panel);
        menu.musicslider.onValueChanged.AddListener(menu.MusicVolume);
        menu.effectsslider = Control<Slider>("effectsslider", s.panel);
        menu.effectsslider.onValueChanged.AddListener(menu.EffectsVolume);
        menu.qualitydropdown = Control<TMP_Dropdown>("qualitydropdown", s.panel);
        // Quality gets three fixed options, while the resolution dropdown is left empty here; the
        // tests later find it listed from Screen.resolutions.
        menu.qualitydropdown.AddOptions(new List<string> { "Low", "Medium", "High" });
        menu.qualitydropdown.onValueChanged.AddListener(menu.SetQuality);
        menu.resolutiondropdown = Control<TMP_Dropdown>("resolutiondropdown", s.panel);
        menu.resolutiondropdown.onValueChanged.AddListener(menu.SetResolution);
        menu.fullscreentoggle = Control<Toggle>("fullscreentoggle", s.panel);
        menu.fullscreencheckmark = Control<Image>("checkmark", menu.fullscreentoggle.gameObject);
        menu.fullscreentoggle.onValueChanged.AddListener(menu.SetFullscreen);

        s.trigger = new GameObject("trigger");
        s.unlocker = s.trigger.AddComponent<UnlockableObstacleTrigger>();
        // Engine.Collide hands each side the other's Collider, so the trigger, the player and the
        // box each need one.
        s.trigger.AddComponent<Collider>();
        s.unlocker.buttons = new[] { new GameObject("obstaclebutton1"), new GameObject("obstaclebutton2") };
        // The unlock buttons start hidden; Print and the tests check the first one to see whether
        // the unlock happened.
        Array.ForEach(s.unlocker.buttons, b => b.SetActive(false));
        s.obstacle = new GameObject("obstacle");
        s.obstacle.AddComponent<UnlockableObstacle>();
        // Only the player is tagged "Player". The box keeps "Untagged", and the tests expect its
        // touch to unlock nothing.
        s.player = new GameObject("player") { tag = "Player" };
        s.player.AddComponent<Collider>();
        s.box = new GameObject("box");
        s.box.AddComponent<Collider>();

        // This first frame runs Awake, Start and one Update on every live behaviour before the
        // scene is returned.
        Engine.Frame();
        return s;
    }

    /// <summary>
    /// Registers the button under its name, replacing any earlier button of that name, and adds the
    /// handler when one is given.
    /// </summary>
    Button Click(string name, GameObject parent, Action handler = null)
    {
        var button = buttons[name] = Control<Button>(name, parent);
        if (handler != null) button.onClick.AddListener(handler);
        return button;
    }
    /// <summary>
    /// Creates a GameObject under parent and adds one T component to it.
    /// </summary>
    static T Control<T>(string name, GameObject parent) where T : Component, new() => new GameObject(name, parent).AddComponent<T>();
    // A blank placeholder clip stands in for the game's sound.
    static Sound Effect(string name, float length) => new Sound { name = name, clip = new AudioClip(name, length), volume = 1f, pitch = 1f };
}
