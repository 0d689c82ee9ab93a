/*
 * Drives the title menu: each click is raycast into the scene, and the tag of the hit collider
 * picks an action, while Update slides a selection marker and the whole menu holder toward target
 * positions. The panels sit at fixed offsets around the origin. Switching panels sets currentPos,
 * resets mainTimer and records currentMode, which Escape uses to return to the main panel or to
 * quit. Language and vibration choices are kept in PlayerPrefs and applied to TextMesh labels, and
 * level, save slot and mode keys are written there before scene 1 is loaded.
 */
using System;
using System.Collections;
using UnityEngine;

[Serializable]
public partial class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Highest level number; proceed treats a stored current level of numberOfLevels + 1 (21) as
    /// every level finished.
    /// </summary>
    private int numberOfLevels = 20;
    public Transform menuHolder;
    /// <summary>
    /// Target local position of the selection marker; it starts off to the side and is replaced by
    /// one of the three targets below when a mode button is clicked.
    /// </summary>
    private Vector3 okPos = new Vector3(14f, 3.2f, 0f);
    private Vector3 newGameTarget = new Vector3(4.8f, 3.7f, 0f);
    private Vector3 continueTarget = new Vector3(4.8f, 1.9f, 0f);
    private Vector3 sandboxTarget = new Vector3(4.8f, 0.1f, 0f);
    /// <summary>
    /// Lerp factor for the marker slide. Starting at 10, above 1, it makes any marker move before
    /// the first click snap at once; a click resets it to 0, and because Lerp clamps the factor at
    /// 1 the slide eases in over about one second.
    /// </summary>
    private float timer = 10f;
    /// <summary>
    /// Panel offsets for the menu holder: saves above, options below, description to the left,
    /// all-done to the right, and main at the origin.
    /// </summary>
    private Vector3 savePos = new Vector3(0f, 15.5f, 0f);
    private Vector3 mainPos = new Vector3(0f, 0f, 0f);
    private Vector3 descriptionPos = new Vector3(-26f, 0f, 0f);
    private Vector3 allDonePos = new Vector3(26f, 0f, 0f);
    private Vector3 optionsPos = new Vector3(0f, -15.5f, 0f);
    private Vector3 currentPos = new Vector3(0f, 0f, 0f);
    /// <summary>
    /// Lerp factor for the menu holder, counted like timer; starting at 0 lets the holder ease to
    /// currentPos from wherever the scene placed it.
    /// </summary>
    private float mainTimer;
    public Transform okText;
    /// <summary>
    /// 0 is new game, 1 continue and 2 creative; proceed reads it when the ok button is clicked.
    /// </summary>
    private int selectedMode;
    private string keyCurrentLevel = "KEY_CURRENTLEVEL";
    public string keyIsLevel = "KEY_ISLEVEL";
    private string keyLanguage = "KEY_LANGUAGE";
    /// <summary>
    /// Each label's TextMesh gets the title-array entry with the same index, so both arrays need at
    /// least titles.Length entries in the same order.
    /// </summary>
    public GameObject[] titles;
    private string[] germanTitles = new string[]
    {
        "Neues Spiel",
        "Fortfahren",
        "Kreativ Modus",
        "Sprache: De",
        "Speicherplatz wählen:",
        "lädt...",
        "Aufgabe: \nErstelle eine Bahn durch alle\nroten Ziele.",
        "lädt...",
        "Gut gemacht!\nAlle Aufgaben sind erledigt.\n\nSchon einmal den \"Kreativ Modus\"\nprobiert?",
        "Settings",
        "lädt...",
        "Slot löschen?"
    };
    private string[] englishTitles = new string[]
    {
        "New Game",
        "Continue",
        "Creative mode",
        "Language: En",
        "Select Slot:",
        "loading...",
        "Task: \nUse the available cubes and build\na marble run through all red\ntargets",
        "loading...",
        "Congratulations!\nAll levels are complete.\n\nHave you already tried\n\"Creatiave mode\"?",
        "Settings",
        "loading...",
        "Delete slot?"
    };
    public TextMesh loadingText;
    public TextMesh continueText;
    public TextMesh descriptionText;
    public TextMesh loadingDescText;
    public TextMesh loadingContinueText;
    public TextMesh deletingText;
    /// <summary>
    /// Escape quits from main and returns to main from any other value.
    /// </summary>
    private viewMode currentMode = viewMode.main;
    /// <summary>
    /// Stored language value 0 maps to true and 1 to false; saveLanguage writes the matching value.
    /// </summary>
    private bool german = true;
    private bool vibraSupported;
    /// <summary>
    /// The user's vibration choice; Awake only lets it become true when the device supports
    /// vibration.
    /// </summary>
    private bool vibraSettings;
    private string keyVibration = "KEY_VIBRATION";
    /// <summary>
    /// Index 0 is the on label and index 1 the off label, in both languages.
    /// </summary>
    private string[] vibrationTextEN = new string[]
    {
        "Vibration: On",
        "Vibration: Off"
    };
    private string[] vibrationTextDE = new string[]
    {
        "Vibration: An",
        "Vibration: Aus"
    };
    public TextMesh vibrationText;
    /// <summary>
    /// Slot picked by a delete_sN click, kept until delete_ok uses it.
    /// </summary>
    private int deleteSavegame;
    /// <summary>
    /// One confirmation group and one delete icon per save slot, indexed by slot number 0 to 2.
    /// </summary>
    public GameObject[] okGroups;
    public GameObject[] deleteSymbols;
    private MenuSaveManager theMenuSaveManager;

    public virtual void Awake()
    {
        // Fetched here because the delete_ok click calls into it.
        theMenuSaveManager = (MenuSaveManager)gameObject.GetComponent(typeof(MenuSaveManager));
        int vibration = 0;
        if (SystemInfo.supportsVibration)
        {
            vibraSupported = true;
        }
        // A stored value wins; without one, vibration defaults to on where the device supports it.
        if (PlayerPrefs.HasKey(keyVibration))
        {
            vibration = PlayerPrefs.GetInt(keyVibration);
        }
        else if (vibraSupported)
        {
            vibration = 1;
        }
        else
        {
            vibration = 0;
        }
        // The key is rewritten as 0 whenever the device lacks vibration, even if 1 was stored, so
        // the saved value always matches vibraSettings.
        if ((vibration == 1) && vibraSupported)
        {
            vibraSettings = true;
            PlayerPrefs.SetInt(keyVibration, 1);
        }
        else
        {
            PlayerPrefs.SetInt(keyVibration, 0);
        }
        // The continue button only appears once a current level has been saved.
        if (PlayerPrefs.HasKey(keyCurrentLevel))
        {
            continueText.gameObject.active = true;
        }
        // Runs after the vibration setup because it reads vibraSettings to choose the vibration
        // label.
        initLanguage();
    }

    public virtual void Start()
    {
        AndroidPurchases.Load();
    }

    public virtual void Update()
    {
        // Both timers stop counting at 2, past the factor of 1 at which Lerp reaches its target.
        if (!(timer >= 2f))
        {
            timer += Time.deltaTime;
        }
        if (!(mainTimer >= 2f))
        {
            mainTimer += Time.deltaTime;
        }
        // Lerping from the current position each frame with a growing factor gives an eased slide;
        // once the factor reaches 1 the position equals the target and this branch stops running.
        if (okText.localPosition != okPos)
        {
            okText.localPosition = Vector3.Lerp(okText.localPosition, okPos, timer);
        }
        if (menuHolder.position != currentPos)
        {
            menuHolder.position = Vector3.Lerp(menuHolder.position, currentPos, mainTimer);
        }
        if (Input.GetMouseButtonDown(0))
        {
            RaycastHit raycastHit = default(RaycastHit);
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
            // Only clicks that hit a collider do anything; the hit object's tag selects the
            // action.
            if (Physics.Raycast(ray, out raycastHit))
            {
                string tag = raycastHit.transform.tag;
                if (tag == "newGame")
                {
                    selectedMode = 0;
                    okPos = newGameTarget;
                    timer = 0;
                }
                else if (tag == "continue")
                {
                    selectedMode = 1;
                    okPos = continueTarget;
                    timer = 0;
                }
                else if (tag == "sandbox")
                {
                    // Creative mode needs the "mode_creative" purchase; without it the click loads
                    // scene 2 instead of selecting the mode.
                    if (AndroidPurchases.HasPurchased("mode_creative"))
                    {
                        selectedMode = 2;
                        okPos = sandboxTarget;
                        timer = 0;
                    }
                    else
                    {
                        Application.LoadLevel(2);
                    }
                }
                else if (tag == "ok")
                {
                    // Acts on the mode selected last, which is new game until another button is
                    // clicked, since selectedMode starts at 0.
                    proceed(selectedMode);
                }
                else if (tag == "language")
                {
                    // Toggles the language, rewrites every title, stores the choice and redraws
                    // the vibration label in the new language.
                    if (german)
                    {
                        german = false;
                        StartCoroutine_Auto(setLanguage(englishTitles));
                        saveLanguage("english");
                        if (vibraSettings)
                        {
                            vibrationText.text = vibrationTextEN[0];
                        }
                        else
                        {
                            vibrationText.text = vibrationTextEN[1];
                        }
                    }
                    else
                    {
                        german = true;
                        StartCoroutine_Auto(setLanguage(germanTitles));
                        saveLanguage("german");
                        if (vibraSettings)
                        {
                            vibrationText.text = vibrationTextDE[0];
                        }
                        else
                        {
                            vibrationText.text = vibrationTextDE[1];
                        }
                    }
                }
                else if (tag == "options")
                {
                    currentPos = optionsPos;
                    mainTimer = 0;
                    currentMode = viewMode.options;
                }
                else if (tag == "vibration")
                {
                    // On devices without vibration the toggle does nothing, so the label keeps
                    // showing off.
                    if (vibraSupported)
                    {
                        if (vibraSettings)
                        {
                            vibraSettings = false;
                            PlayerPrefs.SetInt(keyVibration, 0);
                            if (german)
                            {
                                vibrationText.text = vibrationTextDE[1];
                            }
                            else
                            {
                                vibrationText.text = vibrationTextEN[1];
                            }
                        }
                        else
                        {
                            vibraSettings = true;
                            PlayerPrefs.SetInt(keyVibration, 1);
                            if (german)
                            {
                                vibrationText.text = vibrationTextDE[0];
                            }
                            else
                            {
                                vibrationText.text = vibrationTextEN[0];
                            }
                        }
                    }
                }
                else if (tag == "beginLevels")
                {
                    loadingDescText.gameObject.active = true;
                    // Starting the level sequence resets progress to level 1 and marks the next
                    // scene load as a level run.
                    PlayerPrefs.SetInt(keyCurrentLevel, 1);
                    PlayerPrefs.SetInt(keyIsLevel, 1);
                    Application.LoadLevel(1);
                }
                else if (tag == "save00")
                {
                    // Each save slot needs a purchase, or scene 2 is loaded. The slot number goes
                    // to KEY_SAVEGAME, and keyIsLevel 0 marks the load as a slot session rather
                    // than a level run.
                    if (AndroidPurchases.HasPurchased())
                    {
                        deletingText.gameObject.active = false;
                        loadingText.gameObject.active = true;
                        PlayerPrefs.SetInt("KEY_SAVEGAME", 0);
                        PlayerPrefs.SetInt(keyIsLevel, 0);
                        Application.LoadLevel(1);
                    }
                    else
                    {
                        Application.LoadLevel(2);
                    }
                }
                else if (tag == "save01")
                {
                    if (AndroidPurchases.HasPurchased())
                    {
                        deletingText.gameObject.active = false;
                        loadingText.gameObject.active = true;
                        PlayerPrefs.SetInt("KEY_SAVEGAME", 1);
                        PlayerPrefs.SetInt(keyIsLevel, 0);
                        Application.LoadLevel(1);
                    }
                    else
                    {
                        Application.LoadLevel(2);
                    }
                }
                else if (tag == "save02")
                {
                    if (AndroidPurchases.HasPurchased())
                    {
                        deletingText.gameObject.active = false;
                        loadingText.gameObject.active = true;
                        PlayerPrefs.SetInt("KEY_SAVEGAME", 2);
                        PlayerPrefs.SetInt(keyIsLevel, 0);
                        Application.LoadLevel(1);
                    }
                    else
                    {
                        Application.LoadLevel(2);
                    }
                }
                else if (tag == "delete_s0")
                {
                    // Shows only this slot's confirmation group and remembers the slot until
                    // delete_ok.
                    deletingText.gameObject.active = true;
                    deleteSavegame = 0;
                    setVisibility(okGroups, 0);
                }
                else if (tag == "delete_s1")
                {
                    deletingText.gameObject.active = true;
                    deleteSavegame = 1;
                    setVisibility(okGroups, 1);
                }
                else if (tag == "delete_s2")
                {
                    deletingText.gameObject.active = true;
                    deleteSavegame = 2;
                    setVisibility(okGroups, 2);
                }
                else if (tag == "delete_ok")
                {
                    deletingText.gameObject.active = false;
                    // Deletes the remembered slot, then hides its confirmation group and delete
                    // icon.
                    theMenuSaveManager.deleteSavegame(deleteSavegame);
                    okGroups[deleteSavegame].active = false;
                    deleteSymbols[deleteSavegame].active = false;
                }
            }
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // Every panel other than main returns to main the same way: set the target, restart
            // the slide and record the mode.
            if (currentMode == viewMode.main)
            {
                Application.Quit();
            }
            else if (currentMode == viewMode.saves)
            {
                currentMode = viewMode.main;
                currentPos = mainPos;
                mainTimer = 0;
            }
            else if (currentMode == viewMode.desc)
            {
                currentMode = viewMode.main;
                currentPos = mainPos;
                mainTimer = 0;
            }
            else if (currentMode == viewMode.allDone)
            {
                currentMode = viewMode.main;
                currentPos = mainPos;
                mainTimer = 0;
            }
            else if (currentMode == viewMode.options)
            {
                currentMode = viewMode.main;
                currentPos = mainPos;
                mainTimer = 0;
            }
        }
    }

    /// <summary>
    /// Mode 0 slides to the description panel, whose beginLevels button starts from level 1. Mode 1
    /// shows the all-done panel when the stored level is 21; otherwise it sets keyIsLevel to 1 and
    /// loads scene 1 without touching the stored level, and a missing key reads as 0, so that case
    /// loads too. Mode 2 slides to the save slot panel, and other values do nothing.
    /// </summary>
    private void proceed(int mode)
    {
        if (mode == 0)
        {
            currentPos = descriptionPos;
            mainTimer = 0;
            currentMode = viewMode.desc;
        }
        else if (mode == 1)
        {
            if (PlayerPrefs.GetInt(keyCurrentLevel) == numberOfLevels + 1)
            {
                currentPos = allDonePos;
                mainTimer = 0;
                currentMode = viewMode.allDone;
            }
            else
            {
                PlayerPrefs.SetInt(keyIsLevel, 1);
                loadingContinueText.gameObject.active = true;
                Application.LoadLevel(1);
            }
        }
        else if (mode == 2)
        {
            currentPos = savePos;
            mainTimer = 0;
            currentMode = viewMode.saves;
        }
    }

    /// <summary>
    /// A missing key is created as 0, so the first launch uses German; a stored value other than 0
    /// or 1 leaves german at its default and changes no text.
    /// </summary>
    private void initLanguage()
    {
        int language = 0;
        if (PlayerPrefs.HasKey(keyLanguage))
        {
            language = PlayerPrefs.GetInt(keyLanguage);
        }
        else
        {
            PlayerPrefs.SetInt(keyLanguage, 0);
        }
        if (language == 0)
        {
            german = true;
            StartCoroutine(setLanguage(germanTitles));
            if (vibraSettings)
            {
                vibrationText.text = vibrationTextDE[0];
            }
            else
            {
                vibrationText.text = vibrationTextDE[1];
            }
        }
        else if (language == 1)
        {
            german = false;
            StartCoroutine(setLanguage(englishTitles));
            if (vibraSettings)
            {
                vibrationText.text = vibrationTextEN[0];
            }
            else
            {
                vibrationText.text = vibrationTextEN[1];
            }
        }
    }

    /// <summary>
    /// Only "german" and "english" are stored; any other string writes nothing.
    /// </summary>
    private void saveLanguage(string lang)
    {
        if (lang == "german")
        {
            PlayerPrefs.SetInt(keyLanguage, 0);
        }
        else if (lang == "english")
        {
            PlayerPrefs.SetInt(keyLanguage, 1);
        }
    }

    /// <summary>
    /// Writes texts[i] into the TextMesh of titles[i], for every title.
    /// </summary>
    private IEnumerator setLanguage(string[] texts)
    {
        // Loops over titles, not texts, so texts may be longer than titles but not shorter. The
        // coroutine never yields before it ends, so every label is set during the StartCoroutine
        // call.
        for (int i = 0; i < titles.Length; i++)
        {
            ((TextMesh)titles[i].GetComponent(typeof(TextMesh))).text = texts[i];
        }
        yield break;
    }

    /// <summary>
    /// Shows or hides the delete icon of slot i; i must be a valid index into deleteSymbols.
    /// </summary>
    public virtual void setDeleteSymbol(int i, bool mode)
    {
        deleteSymbols[i].active = mode;
    }

    /// <summary>
    /// Hides every item, then shows only items[vis]; vis must be a valid index, so an empty array
    /// throws.
    /// </summary>
    private void setVisibility(GameObject[] items, int vis)
    {
        foreach (GameObject item in items)
        {
            item.active = false;
        }
        items[vis].active = true;
    }

    public virtual void Main()
    {
    }
}
