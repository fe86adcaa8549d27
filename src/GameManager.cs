/*
 * Runs one play scene: it restores or saves the game, switches the menu panels and canvases, and
 * plays timed blur and camera effects and a step-by-step tutorial. Awake publishes the instance
 * through the static Instance property and wires the tab buttons. Start then either marks the
 * tutorial to run, when the "newgame" pref is 1, or rebuilds placed objects and the player from
 * PlayerPrefs. GameSave writes the same keys that GameLoad and LoadPlayerPrefs read back. The blur
 * coroutines share the main camera's BlurOptimized component and Time.timeScale, so one
 * coroutine's end state is the next one's start state.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Serializable pair of a resource type and a count, so lists of it can be saved by Unity and
/// edited in the inspector.
/// </summary>
[System.Serializable]
public class Item
{
    public int amount;
    public ResType resType;

    public Item(ResType resType, int amount)
    {
        this.amount = amount;
        this.resType = resType;
    }
}

public class GameManager : MonoBehaviour
{
    public GameObject useButtonObject;
    public Button useButton;

    public GameObject island;

    public Sprite btnCraft;
    public Sprite btnArm;
    public Sprite btnWeapon;

    public Image btnAction;

    [Header("SOUNDS")]
    public AudioSource sndFX;
    public AudioSource sndEvent;
    public AudioSource sndCraft;
    public AudioSource sndHeartbeat;
    public AudioSource sndGetCoins;
    public AudioSource sndEat;
    public AudioSource sndHit;
    public AudioSource sndDie;
    public AudioSource sndSleep;
    public AudioSource sndJump;
    public AudioSource sndCutTree;
    public AudioSource sndMine;
    public AudioSource sndPunch;
    public AudioSource sndLvlUp;

    bool showTutor = false;

    private static GameManager _instance;

    public static GameManager Instance
    {
        get
        {
            return _instance;
        }
    }

    [System.Serializable]
    public enum StatsType
    {
        STATISTICS,
        INVENTORY,
        MAP
    }

    public GameObject waterPlaneReflective;
    public GameObject waterPlaneUnderWater;

    public Camera mainCamera;
    public Material skybox;
    public Color envFogColor;
    public Color underWaterFogColor;
    public Color underWaterBackColor;

    public PlayerController playerController;
    public BotController botController;

    //canvases
    public Canvas canvasGame;
    public Canvas canvasControllers;
    public Canvas canvasPause;
    public Canvas canvasDie;
    public Canvas canvasLvlUp;
    public Text lvlupTxt;

    //resources GUI
    public GameObject panelInfoRes;
    public Text resInfoText;
    public Image resInfoProgress;
    float resInfoTimer;

    // Panels + Buttons
    public GameObject panelPlayerInfo;

    public GameObject panelCraft;
    public GameObject panelProgress;
    public GameObject panelSlots;

    public GameObject panelStatistics;
    public GameObject panelInventory;
    public GameObject panelInventoryItemInfo;
    public GameObject panelMap;
    public GameObject btnStatistics;
    public GameObject btnInventory;
    public GameObject btnMap;
    public Image mapImage;
    public Camera mapCamera;
    public Transform default_start_position;

    public ItemInfoPanel itemPanel;

    /// <summary>
    /// Fills the item info panel from ResourceManager's data for resType, plus the amount held in
    /// inventory slot index. NONE returns before any lookup, so empty slots show nothing; any other
    /// type needs index to be inside InventoryController's playerItems list.
    /// </summary>
    public void ShowItemInfo(ResType resType, int index)
    {
        if (resType == ResType.NONE)
        {
            return;
        }

        itemPanel.ShowItemInfo(ResourceManager.Instance.GetResourceIcon(resType), //sprite
               ResourceManager.Instance.GetResourceName(resType), // Name
               ResourceManager.Instance.GetResourceInfo(resType),// info
               InventoryController.Instance.playerItems[index].amount, // amount
               index
               );
    }

    /// <summary>
    /// Last opened tab; OpenPlayerInfo reopens this tab each time the player panel is shown.
    /// </summary>
    public StatsType currentStats;

    /// <summary>
    /// Shows exactly one of the three tab panels and highlights its button. Tab content is prepared
    /// before the panel is made visible.
    /// </summary>
    void OpenStats(StatsType statsType)
    {
        currentStats = statsType;
        switch (statsType)
        {
            case StatsType.STATISTICS:
                panelStatistics.SetActive(true);
                panelInventory.SetActive(false);
                panelMap.SetActive(false);

                // Only alpha changes: 1 draws the selected tab's button image, 0 hides the image
                // of the other two while keeping them clickable.
                btnStatistics.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                btnInventory.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnMap.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                break;
            case StatsType.INVENTORY:
                // Rebuilds the inventory view on every switch to this tab, so it shows the current
                // items.
                InventoryController.Instance.InitInventory();
                panelStatistics.SetActive(false);
                panelInventory.SetActive(true);
                panelMap.SetActive(false);

                btnStatistics.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnInventory.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                btnMap.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                break;
            case StatsType.MAP:
                InitMap(mapCamera);
                panelStatistics.SetActive(false);
                panelInventory.SetActive(false);
                panelMap.SetActive(true);

                btnStatistics.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnInventory.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 0);
                btnMap.gameObject.GetComponent<Image>().color = new Color(1, 1, 1, 1);
                break;
        }
    }

    /// <summary>
    /// Map snapshot from the last InitMap; it is kept so the next opening can destroy it and its
    /// sprite.
    /// </summary>
    Texture2D imageOverview;

    /// <summary>
    /// Renders cam once into its target texture, copies the pixels into a new Texture2D and shows
    /// them as mapImage's sprite. cam must have a targetTexture, because its size and pixels are
    /// read from it.
    /// </summary>
    void InitMap(Camera cam)
    {
        // Fog is off only for the single render, so the snapshot is taken without fog.
        RenderSettings.fog = false;
        // ReadPixels copies from whichever RenderTexture is active, so the camera's texture is
        // made active for the copy and the previous one is restored afterwards.
        RenderTexture currentcamRT= RenderTexture.active;
        RenderTexture.active = cam.targetTexture;
        cam.Render();
        // A new texture and sprite are made on every map opening; the previous opening's are
        // destroyed first.
        if (imageOverview != null)
        {
            Destroy(mapImage.sprite);
            Destroy(imageOverview);
        }
        imageOverview = new Texture2D(cam.targetTexture.width, cam.targetTexture.height);
        imageOverview.ReadPixels(new Rect(0, 0, cam.targetTexture.width, cam.targetTexture.height), 0, 0);
        imageOverview.Apply();
        RenderTexture.active = currentcamRT;
        mapImage.sprite = Sprite.Create(imageOverview, new Rect(0, 0, imageOverview.width, imageOverview.height), new Vector2(imageOverview.width / 2, imageOverview.height / 2));
        // Sets fog back on whatever its state was before the call.
        RenderSettings.fog = true;
    }

    public Image craftProgress;
    /// <summary>
    /// Peak blur strength that every fade in and fade out of this class reaches or starts from.
    /// </summary>
    float screenBlurSize = 12f;
    public GameObject savedScreen;

    /// <summary>
    /// Once PlayerDie sets this, ScreenBlurOn shows the die canvas in place of the pause canvas for
    /// the rest of this scene.
    /// </summary>
    bool isDie = false;

    public void CameraShake()
    {
        StartCoroutine("CameraShakeC");
    }

    /// <summary>
    /// Moves the main camera to random offsets for about one second of game time, then puts it
    /// back. i falls from 1 to 0, so the offset shrinks: at i = 0.5 it lies within 0.5 × 0.4 = 0.2
    /// units of the start position.
    /// </summary>
    IEnumerator CameraShakeC()
    {
        Vector3 pos = Camera.main.transform.localPosition;
        Vector3 rndPos = Vector3.zero;
        float maxOffset = 0.4f;
        for (float i = 1f; i > 0f; i -= Time.deltaTime)
        {
            rndPos = Random.insideUnitSphere * i * maxOffset;
            Camera.main.transform.localPosition = pos + rndPos;
            yield return null;
        }
        Camera.main.transform.localPosition = pos;
    }
    /// <summary>
    /// Both branches keep the craft panel open and the player panel closed; they only swap between
    /// the recipe slots and the progress view.
    /// </summary>
    public void ShowCraftProgress(bool isActive)
    {
        if (isActive)
        {
            panelPlayerInfo.SetActive(false);
            panelCraft.SetActive(true);
            panelSlots.SetActive(false);
            panelProgress.SetActive(true);
        }
        else
        {
            panelPlayerInfo.SetActive(false);
            panelCraft.SetActive(true);
            panelSlots.SetActive(true);
            panelProgress.SetActive(false);
        }
    }
    /// <summary>
    /// Toggles the craft menu. Closing turns the on-screen controllers back on, and opening turns
    /// them off and refreshes the recipe buttons and recipes.
    /// </summary>
    public void OpenCraftMenu()
    {
        // While crafting progress is shown, the call does nothing, so the menu can't be closed or
        // swapped mid-craft.
        if (!panelProgress.activeInHierarchy)
        {
            if (panelCraft.activeInHierarchy)
            {
                canvasGame.enabled = false;
                canvasControllers.enabled = true;
                canvasGame.enabled = true;
                panelPlayerInfo.SetActive(false);
                panelCraft.SetActive(false);
            }
            else
            {
                canvasControllers.enabled = false;
                panelPlayerInfo.SetActive(false);
                panelCraft.SetActive(true);
                ResourceManager.Instance.ShowRecBtn(ResourceManager.Instance.currentRecipiesMenu);
                ResourceManager.Instance.InitRecepies();

            }

        }
    }

    /// <summary>
    /// Toggles the player info panel with the same crafting guard and canvas handling as
    /// OpenCraftMenu. Opening also closes the craft panel.
    /// </summary>
    public void OpenPlayerInfo()
    {
        if (!panelProgress.activeInHierarchy)
        {
            if (panelPlayerInfo.activeInHierarchy)
            {
                canvasGame.enabled = false;
                canvasControllers.enabled = true;
                canvasGame.enabled = true;
                panelPlayerInfo.SetActive(false);
                panelCraft.SetActive(false);
            }
            else
            {
                // Reopens the last used tab, then refreshes the stats so the panel shows current
                // values.
                OpenStats(currentStats);
                canvasControllers.enabled = false;
                panelPlayerInfo.SetActive(true);
                panelCraft.SetActive(false);
                playerController.UpdatePlayerPanelStats();
            }
        }
    }
    /// <summary>
    /// Shows the resource info panel with text and a fill value, which Image.fillAmount clamps to 0
    /// to 1. The timer of 1 keeps it visible for about one second unless another call resets the
    /// timer.
    /// </summary>
    public void SetObjectInfoGUI(string info, float progress)
    {
        panelInfoRes.SetActive(true);
        resInfoText.text = info;
        resInfoProgress.fillAmount = progress;
        resInfoTimer = 1;
    }
    /// <summary>
    /// Zeroing the timer lets the next CheckResInfoGUI hide the panel, once a frame with a nonzero
    /// deltaTime makes the timer negative.
    /// </summary>
    public void HideObjectInfoGUI()
    {
        resInfoTimer = 0;
    }
    /// <summary>
    /// Sets the singleton before any Start runs, so other objects can reach Instance from their
    /// Start. It then spawns the island and binds each tab button to its StatsType.
    /// </summary>
    void Awake()
    {
        _instance = this;

        Instantiate(island);

        //STATS
        btnStatistics.gameObject.GetComponent<Button>().onClick.AddListener(() => { OpenStats(StatsType.STATISTICS); });

        btnInventory.gameObject.GetComponent<Button>().onClick.AddListener(() => { OpenStats(StatsType.INVENTORY); });

        btnMap.gameObject.GetComponent<Button>().onClick.AddListener(() => { OpenStats(StatsType.MAP); });
    }

    /// <summary>
    /// Layers 8 and 9 are culled beyond 100 and 200 units. A zero entry makes Unity use the
    /// camera's far clip plane for the other 30 layers.
    /// </summary>
    void SetCameraLayerCullDistances()
    {
        float[] distances = new float[32];
        distances[8] = 100; // RES layer
        distances[9] = 200; // HERO layer      
        mainCamera.layerCullDistances = distances;
    }

    /// <summary>
    /// Recreates each object that GameSave stored, reading indices 0 to so_num − 1. Missing floats
    /// default to 0, so a slot without data spawns at the origin with no rotation.
    /// </summary>
    void GameLoad()
    {
        int LS = PlayerPrefs.GetInt("so_num", 0);
        Vector3 p;
        Quaternion r;
        for (int i = 0; i < LS; i++)
        {
            // Keys join prefix, index and field: the type name of index 3 is stored under
            // "so_3type", its x position under "so_3px".
            string name = PlayerPrefs.GetString("so_" + i + "type");
            p = new Vector3(PlayerPrefs.GetFloat("so_" + i + "px", 0),
            PlayerPrefs.GetFloat("so_" + i + "py", 0),
            PlayerPrefs.GetFloat("so_" + i + "pz", 0));

            r = Quaternion.Euler(PlayerPrefs.GetFloat("so_" + i + "rx", 0),
            PlayerPrefs.GetFloat("so_" + i + "ry", 0),
            PlayerPrefs.GetFloat("so_" + i + "rz", 0));
            Debug.Log("LOAD " + name);
            InstRes(name, p, r);
        }
    }

    /// <summary>
    /// Spawns the prefab of the first resource whose type name equals resType, skipping entries
    /// that have no prefab. A name that matches nothing spawns nothing.
    /// </summary>
    void InstRes(string resType, Vector3 pos, Quaternion rot)
    {
        foreach (ResourceItem res in ResourceManager.Instance.resources)
        {
            if (res.prefab != null)
            if (resType == res.resType.ToString())
            {
                Instantiate(res.prefab, pos, rot);
                return;
            }
        }
    }

    /// <summary>
    /// Stores every "Res"-tagged object except the listed types as a type name, position and Euler
    /// rotation under indexed keys, then saves the player and the inventory. PlayerPrefs.Save
    /// writes everything to disk at the end.
    /// </summary>
    public void GameSave()
    {
        ShowAD();

        savedScreen.SetActive(true);

        GameObject[] SO;
        SO = GameObject.FindGameObjectsWithTag("Res");
        List<GameObject> SOL = new List<GameObject>();

        foreach (GameObject SOG in SO)
        {
            Res res = SOG.GetComponent<Res>();
            // Objects without a Res component, and those of the seven listed types, are left out
            // of the save and so are not recreated by GameLoad.
            if (res != null && res.resType != ResType.TIMBER_30 && res.resType != ResType.COAL_06 && res.resType != ResType.FLINT_11 && res.resType != ResType.MINT_34 && res.resType != ResType.NONE && res.resType != ResType.STONE_26 && res.resType != ResType.SUNFLOWER_SEED_27)
            {
                SOL.Add(SOG);
              
            }
        }

        // The count is written first. Keys with higher indices from an earlier, larger save stay
        // in PlayerPrefs, but GameLoad never reads past this count.
        PlayerPrefs.SetInt("so_num", SOL.Count);
        for (int i = 0; i < SOL.Count; i++)
        {
            Res res = SOL[i].GetComponent<Res>();

            PlayerPrefs.SetString("so_" + i + "type", res.resType.ToString());
            PlayerPrefs.SetFloat("so_" + i + "px", SOL[i].transform.position.x);
            PlayerPrefs.SetFloat("so_" + i + "py", SOL[i].transform.position.y);
            PlayerPrefs.SetFloat("so_" + i + "pz", SOL[i].transform.position.z);
            PlayerPrefs.SetFloat("so_" + i + "rx", SOL[i].transform.rotation.eulerAngles.x);
            PlayerPrefs.SetFloat("so_" + i + "ry", SOL[i].transform.rotation.eulerAngles.y);
            PlayerPrefs.SetFloat("so_" + i + "rz", SOL[i].transform.rotation.eulerAngles.z);
            Debug.Log("SAVE " + res.resType.ToString());
        }
        SavePlayerPrefs();
        PlayerPrefs.Save();
        MsgManager.Instance.AddMsg("Saved");
    }

    /// <summary>
    /// Serializes the player profile to JSON under "profile", and each inventory slot under
    /// "inv_t{i}" for the type name and "inv_n{i}" for the amount.
    /// </summary>
    void SavePlayerPrefs()
    {        
        // The transform is copied into the profile first, so the JSON carries where the player
        // stood at save time.
        playerController.player.savedPosition = playerController.transform.position;
        playerController.player.savedRotation = playerController.transform.eulerAngles;
        string js = JsonUtility.ToJson(playerController.player);
        PlayerPrefs.SetString("profile", js);

        int invCount = InventoryController.Instance.playerItems.Count;
        PlayerPrefs.SetInt("invCount", invCount);
        for (int i=0;i< InventoryController.Instance.playerItems.Count;i++)
        {
            PlayerPrefs.SetString("inv_t"+i.ToString(), InventoryController.Instance.playerItems[i].resType.ToString());
            PlayerPrefs.SetInt("inv_n" + i.ToString(), InventoryController.Instance.playerItems[i].amount);
        }
    }

    /// <summary>
    /// Builds a fresh PlayerProfile from the saved JSON, moves the player to the saved pose, and
    /// re-adds each saved inventory slot through AddItem. The gold text and stats panel are
    /// refreshed afterwards.
    /// </summary>
    void LoadPlayerPrefs()
    {
        PlayerProfile pp = ScriptableObject.CreateInstance<PlayerProfile>();
        JsonUtility.FromJsonOverwrite(PlayerPrefs.GetString("profile"), pp);
        playerController.player = pp;
        playerController.transform.position = playerController.player.savedPosition;
        playerController.transform.eulerAngles = playerController.player.savedRotation;

        int invCount = PlayerPrefs.GetInt("invCount",0);
        for (int i = 0; i < invCount; i++)
        {
            string type = PlayerPrefs.GetString("inv_t"+i.ToString());
            int amount = PlayerPrefs.GetInt("inv_n" + i.ToString());

            // A slot whose saved name matches no resource type is skipped. For example, a saved
            // slot "STONE_26" with amount 5 calls AddItem once for each resource entry of that
            // type.
            foreach (ResourceItem item in ResourceManager.Instance.resources)
            {
                if (type == item.resType.ToString())
                {
                    InventoryController.Instance.AddItem(item.resType, amount);
                }
            }
        }

        playerController.UpdateTxtGold();
        playerController.UpdatePlayerPanelStats();
    }

    /// <summary>
    /// A "newgame" value of 1 only flags the tutorial; any other value restores the saved world at
    /// once and the player after a delay. Both paths then set culling and start the opening blur.
    /// </summary>
    void Start()
    {
        if (PlayerPrefs.GetInt("newgame", 0) == 1)
        {
            showTutor = true;
        }
        else
        {
            showTutor = false;
            // Invoke counts scaled time, so LoadPlayerPrefs runs about 0.2 s after Start, after
            // GameLoad has already spawned the saved objects.
            Invoke("LoadPlayerPrefs", 0.2f);
            GameLoad();
        }

        SetCameraLayerCullDistances();

        StartCoroutine("ScreenStartGameBlur");
    }

    void Update()
    {
        CheckResInfoGUI();
    }

    /// <summary>
    /// Runs every frame. While Time.timeScale is 0, deltaTime is 0, so the timer does not fall and
    /// the panel stays as it was.
    /// </summary>
    void CheckResInfoGUI()
    {
        resInfoTimer -= Time.deltaTime;
        if (resInfoTimer < 0)
        {
            panelInfoRes.SetActive(false);
        }
    }

    /// <summary>
    /// true fades the blur in and freezes time; false unfreezes time and fades the blur out.
    /// </summary>
    public void SetPause(bool isPause)
    {
        if (isPause)
        {
            StartCoroutine("ScreenBlurOn");
        }
        else
        {
            StartCoroutine("ScreenBlurOff");
        }
    }

    // SCREEN EFFECTS

    IEnumerator ScreenBlurOn()
    {
        // Swaps the canvases right away, then raises the blur. A player death shows the die
        // canvas, and a pause shows the pause canvas.
        if (isDie)
        {
            canvasGame.enabled = false;
            canvasPause.enabled = false;
            canvasControllers.enabled = false;
            canvasDie.enabled = true;
        }
        else
        {
            canvasGame.enabled = false;
            canvasPause.enabled = true;
            canvasControllers.enabled = false;
        }

        UnityStandardAssets.ImageEffects.BlurOptimized blur = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();
        blur.blurSize = 0;
        blur.enabled = true;


        // Over 0.5 s the size grows linearly to screenBlurSize; at i = 0.25 it is 0.25 × 2 × 12 =
        // 6.
        for (float i = 0; i < .5f; i += Time.deltaTime)
        {
            blur.blurSize = (i * 2f) * screenBlurSize;
            yield return null;
        }
        // Time stops only after the fade, because the loop above advances by deltaTime, which
        // stays 0 while timeScale is 0.
        Time.timeScale = 0;
    }

    /// <summary>
    /// Marks the death before starting the blur, so this ScreenBlurOn shows the die canvas.
    /// </summary>
    public void PlayerDie()
    {
        isDie = true;

        StartCoroutine("ScreenBlurOn");
        sndDie.Play();
    }

    /// <summary>
    /// Restores the game and control canvases, then fades the blur from full to zero over 0.5 s and
    /// disables the component.
    /// </summary>
    IEnumerator ScreenBlurOff()
    {
        canvasControllers.enabled = true;
        canvasGame.enabled = true;
        canvasPause.enabled = false;

        // This must come before the loop: if timeScale were still 0 from ScreenBlurOn, deltaTime
        // would be 0 and i would never reach 0.5.
        Time.timeScale = 1;  

        UnityStandardAssets.ImageEffects.BlurOptimized blur = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

        blur.blurSize = screenBlurSize;
        for (float i = 0; i < 0.5f; i += Time.deltaTime)
        {

            blur.blurSize = screenBlurSize - (i * 2f) * screenBlurSize;
            yield return null;
        }
        blur.enabled = false;
    }


    /// <summary>
    /// Hides all game canvases and fades from full blur to none over one second of game time, then
    /// shows the controls. On a new game it opens the tutorial at step tutId.
    /// </summary>
    IEnumerator ScreenStartGameBlur()
    {
        canvasGame.enabled = false;
        canvasPause.enabled = false;
        canvasControllers.enabled = false;

        Time.timeScale = 1;

        UnityStandardAssets.ImageEffects.BlurOptimized blur = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

        blur.enabled = true;
        blur.blurSize = screenBlurSize;
        for (float i = 0; i < 1f; i += Time.deltaTime)
        {
            blur.blurSize = screenBlurSize - (i) * screenBlurSize;
            yield return null;
        }
        blur.enabled = false;

        canvasControllers.enabled = true;
        canvasGame.enabled = true;    


        // showTutor is cleared, so the tutorial opens only once per scene. ShowTutorByID sets
        // timeScale back to 1 for any step inside the arrays.
        if (showTutor)
        {
            Time.timeScale = 0;
            canvasTutor.enabled = true;
            showTutor = false;
            TutorNext.SetActive(true);
            ShowTutorByID(tutId);
        }
    }

    // TUTOR

    public GameObject[] tutorArrows;
    /// <summary>
    /// Parallel to tutorArrows: ShowTutorByID indexes all three arrays with the same step number,
    /// so these two need at least as many entries as tutorArrows.
    /// </summary>
    public GameObject[] tutorTxt;
    public GameObject[] tutorBlack;
    /// <summary>
    /// Current tutorial step, starting at 0, moved forward only by NextTutor.
    /// </summary>
    int tutId = 0;
    public GameObject TutorNext;

    public Canvas canvasTutor;

    /// <summary>
    /// Moves the tutorial forward one step. Some step numbers also open the panels or canvases that
    /// step points at, for example step 10 opens player info and step 11 switches it to the
    /// inventory tab, before the step's overlay is shown.
    /// </summary>
    public void NextTutor()
    {
        tutId++;
        if (tutId == 10)
        {
            OpenPlayerInfo();
        }
        if (tutId == 11)
        {
            OpenStats(StatsType.INVENTORY);
        }
        if (tutId == 16)
        {
            OpenPlayerInfo();
            // need to update canvases !
            canvasTutor.enabled = false;
            canvasTutor.enabled = true;
        }
        if (tutId == 17)
        {
            ResourceManager.Instance.currentRecipiesMenu = ResourceManager.RecipiesType.TOOLS;
            OpenCraftMenu();
        }
        if (tutId == 19)
        {
            ResourceManager.Instance.OpenRecipePanel(0,true);
        }
        if (tutId == 20)
        {
            OpenCraftMenu();
            canvasTutor.enabled = false;
            canvasTutor.enabled = true;
        }
        if (tutId == 21)
        {
            canvasGame.enabled = false;
            canvasControllers.enabled = false;
            canvasTutor.enabled = false;
            canvasPause.enabled = true;
            canvasTutor.enabled = true;
        }
        if (tutId == 22)
        {
            canvasControllers.enabled = true;
            canvasGame.enabled = true;
            canvasTutor.enabled = false;
            canvasPause.enabled = false;
            canvasTutor.enabled = true;
        }
        ShowTutorByID(tutId);
    }

    /// <summary>
    /// Turns on the arrow, text and dark overlay at index id and turns off all others, skipping
    /// null entries. An id past the last arrow ends the tutorial.
    /// </summary>
    void ShowTutorByID(int id)
    {
        // Ending destroys all overlay objects and hides the tutorial canvas. Later calls still
        // reach this branch, because tutId only grows.
        if (id >= tutorArrows.Length)
        {
            foreach (var item in tutorArrows)
            {
                Destroy(item);
            }
            foreach (var item in tutorBlack)
            {
                Destroy(item);
            }
            foreach (var item in tutorTxt)
            {
                Destroy(item);
            }
            canvasTutor.enabled = false;

            // Clearing the flag makes the next scene start take the save-loading path in Start.
            PlayerPrefs.SetInt("newgame", 0);

            ShowAD();

            return;
        }
        // The loop runs over tutorArrows.Length, so tutorTxt and tutorBlack are indexed up to the
        // same bound.
        for (int i = 0; i < tutorArrows.Length; i++)
        {
            if (tutorArrows[i] != null)
            {
                if (i == id)
                {
                    tutorArrows[i].SetActive(true);
                }
                else
                {
                    tutorArrows[i].SetActive(false);
                }
            }
            if (tutorTxt[i] != null)
            {
                if (i == id)
                {
                    tutorTxt[i].SetActive(true);
                }
                else
                {
                    tutorTxt[i].SetActive(false);
                }
            }
            if (tutorBlack[i] != null)
            {
                if (i == id)
                {
                    tutorBlack[i].SetActive(true);
                }
                else
                {
                    tutorBlack[i].SetActive(false);
                }
            }
        }
        Time.timeScale = 1;
    }

    // LVL UP

    public void ShowLvlUpScreen()
    {
        StartCoroutine("ScreenLvlUp");
    }

    /// <summary>
    /// Blurs in over 0.5 s, hides the game canvases, and shows the level up canvas with the
    /// player's xp for 2 s after a 0.2 s pause. It then restores the canvases and blurs out. Time
    /// keeps running throughout.
    /// </summary>
    IEnumerator ScreenLvlUp()
    {
        sndLvlUp.Play();

        ShowAD();

        UnityStandardAssets.ImageEffects.BlurOptimized blur = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

        blur.blurSize = 0;
        blur.enabled = true;
        for (float i = 0; i < .5f; i += Time.deltaTime)
        {
            blur.blurSize = (i * 2f) * screenBlurSize;
            yield return null;
        }

        canvasGame.enabled = false;
        canvasPause.enabled = false;
        canvasControllers.enabled = false;

        lvlupTxt.text = playerController.player.xp.ToString();

        // WaitForSeconds counts scaled time, so both waits last longer when timeScale is below 1.
        yield return new WaitForSeconds(.2f);

        canvasLvlUp.enabled = true;

        yield return new WaitForSeconds(2f);

        canvasControllers.enabled = true;
        canvasGame.enabled = true;
        canvasPause.enabled = false;
        canvasLvlUp.enabled = false;

        blur.blurSize = screenBlurSize;
        for (float i = 0; i < 0.5f; i += Time.deltaTime)
        {

            blur.blurSize = screenBlurSize - (i * 2f) * screenBlurSize;
            yield return null;
        }
        blur.enabled = false;
    }

    public Text Loading;

    /// <summary>
    /// Shows the loading text, then reloads the "game" scene, which runs Awake and Start again.
    /// </summary>
    public void BtnReplay()
    {
        Loading.enabled = true;
        SceneManager.LoadScene("game");
    }

    public void BtnMenu()
    {
        Loading.enabled = true;
        SceneManager.LoadScene("menu");
    }

    public void Sleep()
    {
        StartCoroutine("ScreenSleep");
    }

    /// <summary>
    /// Same blur in and blur out as ScreenLvlUp, but without the level up canvas: the game runs
    /// slowed down while the screen is blurred.
    /// </summary>
    IEnumerator ScreenSleep()
    {
        sndSleep.Play();

        UnityStandardAssets.ImageEffects.BlurOptimized blur = mainCamera.GetComponent<UnityStandardAssets.ImageEffects.BlurOptimized>();

        blur.blurSize = 0;
        blur.enabled = true;
        for (float i = 0; i < .5f; i += Time.deltaTime)
        {
            blur.blurSize = (i * 2f) * screenBlurSize;
            yield return null;
        }

        canvasGame.enabled = false;
        canvasPause.enabled = false;
        canvasControllers.enabled = false;

        lvlupTxt.text = playerController.player.xp.ToString();

        // With timeScale 0.2, the 1.35 s scaled wait below lasts about 1.35 / 0.2 = 6.75 real
        // seconds.
        Time.timeScale = 0.2f;

        yield return new WaitForSeconds(1.35f);

        Time.timeScale = 1;

        canvasControllers.enabled = true;
        canvasGame.enabled = true;
        canvasPause.enabled = false;

        blur.blurSize = screenBlurSize;
        for (float i = 0; i < 0.5f; i += Time.deltaTime)
        {
            blur.blurSize = screenBlurSize - (i * 2f) * screenBlurSize;
            yield return null;
        }
        blur.enabled = false;
    }

    /// <summary>
    /// Looks up a scene object named "GMHZ_Show" and sends it the "ShowNow" message. If no such
    /// object exists, the call does nothing.
    /// </summary>
    public static void ShowAD()
    {
        var GO = GameObject.Find("GMHZ_Show");
        if (GO == null) return;
        GO.SendMessage("ShowNow");
    }
}
