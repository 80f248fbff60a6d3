/*
 * Coordinates one level of play. Start finds the cannon, track and building by scene name, loads
 * every manager, restores the level, best score and coins, may show the daily panel, and then
 * builds the level through GameStart. Born sets round zero, takes the round count from
 * BuildingManager, and picks theme, unit shape, per-round obstacles and water colour before
 * placing the first building. Moving advances the cannon until the last round, and NextRound
 * builds the next building. Shooting needs the START state plus permission from both the cannon
 * and the building. Each shot fills the power ring, and super mode ignores Fire until
 * CheckSuperMode uses it up.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameControl : MonoBehaviour
{
    /// <summary>
    /// Index into the track's plates and into BuildingManager's per-round list.
    /// </summary>
    internal int currentRound = 0;
    GameState gameState;
    public GameObject waterOject;
    internal Track track;
    internal Pao pao;
    internal Building building;
    public GameObject gameUIObj;
    public Text coinText;
    //UI界面
    internal GameUI ui;
    internal int Coin = 0;
    public int highestScore = 0;

    int currentScore;
    /// <summary>
    /// Replaced in Born with the configured round count.
    /// </summary>
    internal int maxRound = 4;
    int currentLevel = 1;

    public int Level
    {
        set
        {
            currentLevel = value;
            // Needs ui to be set, which is why Start calls ui.OnInit before assigning Level.
            ui.UpdateGame(currentLevel, score);
        }
        get { return currentLevel; }
    }
    public int score
    {
        set
        {
            currentScore = value;
            // The best score only rises, even when score is reset to zero; it is stored only
            // through SaveData.
            if (highestScore < currentScore)
            {
                highestScore = currentScore;
            }
            ui.UpdateGame(currentLevel, value);
        }

        get
        {
            return currentScore;
        }
    }

    // Use this for initialization
    void Start()
    {
        Utils.InitSDK();
        Application.targetFrameRate = 60;
        gameState = this.gameObject.AddComponent<GameState>();
        pao = GameObject.Find("Pao").GetComponent<Pao>();
        pao.OnInit(this);
        track = GameObject.Find("Track").GetComponent<Track>();
        track.OnInit(this);
        building = GameObject.Find("building").GetComponent<Building>();
        building.OnInit(this);

        // Managers must be loaded before the saved data is read below and before GameStart calls
        // Born, which queries BuildingManager and ThemeManager.
        LoadData();
        ui = gameUIObj.GetComponent<GameUI>();
        ui.OnInit(this);

        Level = SharedInstance<DataManager>.Instance.GetGameData().Level;
        highestScore = SharedInstance<DataManager>.Instance.GetGameData().highestScore;
        Coin = SharedInstance<DataManager>.Instance.GetGameData().coin;
        // Adding zero refreshes the coin text and saves without changing the amount.
        AddCoin();
        if (!SharedInstance<DailyManager>.Instance.HasGot())
        {
            UIManager.Instance.PushPanel(UIPanelType.DAILY_PANEL);
        }
        GameStart();
    }

    void LoadData()
    {

        //读取皮肤配置表
        SharedInstance<DataManager>.Instance.LoadData();
        SharedInstance<DailyManager>.Instance.LoadData();
        SharedInstance<SkinManager>.Instance.LoadData();
        SharedInstance<BuildingManager>.Instance.LoadData();
        SharedInstance<ThemeManager>.Instance.LoadData();
        SharedInstance<ObstacleManager>.Instance.LoadData();
    }
    void SaveData()
    {
        SharedInstance<DataManager>.Instance.GetGameData().Level = currentLevel;
        SharedInstance<DataManager>.Instance.GetGameData().highestScore = highestScore;
        SharedInstance<DataManager>.Instance.SaveData(false);
    }
    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Utils.ExitGame();
        }
        CheckObstacle();
    }
    void CheckObstacle()
    {
        bool canShot = CanShot();

        if (canShot)
        {
            RaycastHit hit;
            // Mask 5 is binary 101 and selects layers 0 and 2. A hit within 8 units marks the
            // arrow as blocked, and a miss marks it as passable.
            bool result = Physics.SphereCast(pao.transform.localPosition, 0.1F, pao.transform.forward, out hit, 8f, 5);
            if (result)
            {
                ChangeArrowColor(false);
            }
            else
            {
                ChangeArrowColor(true);
            }
        }
        else
        {
            ChangeArrowColor(false);
        }
    }
    public void AddCoin(int num = 0)
    {
        Coin += num;
        SharedInstance<DataManager>.Instance.GetGameData().coin = Coin;
        coinText.text = Coin.ToString();
        // Every coin change is saved at once.
        SaveData();
    }

    bool CheckRecommend()
    {
        if (Utils.isSandbox)
        {
            return false;
        }
        // About half the time, when a trial skin exists, the skin panel opens and OnClickStart
        // skips starting.
        int num = Utils.RandomNum(1, 100);
        if (num % 2 == 0 && SharedInstance<SkinManager>.Instance.GetTrySkin() != null)
        {
            UIManager.Instance.PushPanel(UIPanelType.SKIN_PANEL);
            return true;
        }
        else
        {
            return false;
        }

    }

    public void Born()
    {
        ui.StopGame();
        currentRound = 0;
        maxRound = SharedInstance<BuildingManager>.Instance.GetBuildingNum(currentLevel);
        Vector3 pos;
        // currentRound - 1 is -1 here, so the cannon gets the mid position indexed one before the
        // first plate.
        pos = GetMidPos(currentRound - 1);
        pao.Born(pos, currentRound);
        track.Born(maxRound);
        pos = GetPlatePos(currentRound);

        //生成障碍物
        SharedInstance<ThemeManager>.Instance.RandomTheme();
        // Theme, unit shape and the per-round obstacle list are all chosen before building.Born
        // places the first building.
        SharedInstance<BuildingManager>.Instance.RandomUnit();
        ThemeItem item = SharedInstance<ThemeManager>.Instance.GetTheme();
        SharedInstance<BuildingManager>.Instance.GenerateObstacle(currentLevel);
        int wc = item.waterColorArr.Count / 2;
        // Water colours are read only at even indices. With 6 entries, wc is 3 and the index is a
        // multiple of 2.
        int id = Utils.RandomNum(0, wc) * 2;
        Color c = Utils.TransformHexToRGB(item.waterColorArr[id]);
        waterOject.GetComponent<MeshRenderer>().material.color = c;
        building.Born(pos, SharedInstance<BuildingManager>.Instance.GetBuildingLayerNum(currentLevel));
    }
    public int GetCurrentLevel()
    {
        return currentLevel;
    }

    public void Balance()
    {
        // Invoke finds PassGame by name after 1.5 s, so renaming it breaks the call.
        Invoke("PassGame", 1.5f);
    }

    public void NextLevel()
    {
        Level++;
        SaveData();
    }



    void PassGame()
    {
        UIManager.Instance.PushPanel(UIPanelType.PASS_PANEL);
    }
    public void Moving()
    {
        // True while another round remains. With maxRound 3, rounds 0 and 1 move on, and round 2
        // stops the game.
        if (currentRound <= maxRound - 2)
        {
            pao.Moving(currentRound);
            ShowSkill(false);
        }
        else
        {
            GameStop();
        }
    }
    public void ShowSkill(bool isShow)
    {
        // The skill UI appears only in the START state; the circle follows isShow regardless.
        bool flag = GetGameState() == (int)GameStateEnum.START;
        building.circle3D.SetActive(isShow);

        ui.skillUI.SetActive(isShow && flag);
    }
    public bool IsBoss()
    {
        // The boss is the last round.
        return currentRound == maxRound - 1;
    }
    public void NextRound()
    {
        // Incremented first so the new building goes on the next plate.
        currentRound++;
        Vector3 pos = GetPlatePos(currentRound);
        building.Born(pos, SharedInstance<BuildingManager>.Instance.GetBuildingLayerNum(currentLevel));
    }
    public Vector3 GetBornPos()
    {
        return GetPlatePos(currentRound);
    }

    public Vector3 GetMovePos(int moveCount)
    {
        // Move 1 targets the mid point; any other count targets the plate.
        if (moveCount == 1)
        {
            return GetMidPos(currentRound);
        }
        else if (moveCount == 0)
        {
            return GetPlatePos(currentRound);
        }
        return GetPlatePos(currentRound);
    }
    public Vector3 GetDesAngle(int step)
    {
        return track.GetDesAngle(step);
    }
    public Vector3 GetPlatePos(int round)
    {
        return track.GetPlatePos(round);
    }
    public Vector3 GetMidPos(int round)
    {
        return track.GetMidPos(round);
    }

    public bool CanShot()
    {
        bool paoshot = pao.CanShot();
        bool buildingshot = building.CanShot();
        return gameState.GetGameState() == (int)GameStateEnum.START && paoshot && buildingshot;

    }

    void GameEnd()
    {
        UIManager.Instance.PushPanel(UIPanelType.RELIVE_PANEL);
        track.GameEnd();
    }

    public void GameOver()
    {
        // The relive panel opens one second later, through Invoke by name.
        Invoke("GameEnd", 1);
    }


    public void UpdateUnitCount(int count)
    {
        track.UpdateUnitCount(currentRound, count);
    }
    public void ChangeArrowColor(bool canPass)
    {
        track.ChangeArrowColor(currentRound, canPass);
    }


    //得分
    public void UpdateScore()
    {
        // Each point adds the current level, so at level 3 every coin is worth 3.
        score += Level;
        ui.UpdateGame(Level, score);
    }

    public void ResetScore()
    {
        // Setting zero leaves the best score as it is.
        score = 0;
        ui.UpdateGame(Level, score);
        SaveData();
    }

    public void OnClickStart()
    {
        bool flag = CheckRecommend();
        if (!flag)
        {
            pao.MoveCamera();
            ui.StartGame();
            gameState.OnStart();
        }
    }
    public void StartWithNewSkin()
    {
        pao.MoveCamera();
        ui.StartGame();
        gameState.OnStart();
    }

    public void GameStartImmediately()
    {
        Born();
        pao.MoveCamera();
        ui.StartGame();
        gameState.OnStart();
    }

    public void GameStart()
    {
        // The skin is reset before the level is built.
        SharedInstance<SkinManager>.Instance.ResetSkin();
        Born();
    }
    public void GameStop()
    {
        // Stops play and empties both the power ring and the skill UI.
        gameState.OnStop();
        building.circle3D.GetComponent<Circle3D>().GameStop();
        ui.skillUI.GetComponent<SkillUI>().GameStop();
    }

    public int GetGameState()
    {
        return gameState.GetGameState();
    }

    public Vector3 GetPaoPosition()
    {
        return pao.transform.position;
    }
    public Vector3 GetPaoEulerAngles()
    {
        return pao.transform.localEulerAngles;
    }

    public void Shake()
    {
        pao.ShakeCamera();
    }

    public void AddPower(bool isAdd)
    {
        ui.AddPower(isAdd);
        building.circle3D.GetComponent<Circle3D>().AddPower(isAdd);
    }

    public void UpateSkin(string itemid)
    {
        pao.UpateSkin(itemid);
    }

    public void SuperMode()
    {
        // Empties the gauge and halts obstacle rotation. The particle's completion callback turns
        // rotation back on.
        building.circle3D.GetComponent<Circle3D>().GameStop();
        building.RotateObstacle(false);
        GetComponent<SuperMode>().EnterSuperTime();
        pao.SuperTime();
        SharedInstance<EffectManager>.Instance.SkillParticle(pao.paoGameObject,()=> {
           building.RotateObstacle(true);
        });
    }
    //补满技能
    public void SkillFull()
    {
        building.circle3D.GetComponent<Circle3D>().SkillFull();
    }

    //发射
    public void Fire(int perfectCount)
    {

        // Fire is ignored during super time; Shot itself does not check it.
        if (GetComponent<SuperMode>().IsSuperTime())
        {
            return;
        }
        else
        {
            Shot(perfectCount);
        }
    }

    public void Shot(int perfectCount)
    {
        bool canShot = CanShot();
        if (canShot)
        {
            // Each shot fills the power ring, and StopShot drains it.
            AddPower(true);
            pao.Shot(perfectCount);
        }
    }
    //停止发射
    public void StopShot()
    {
        AddPower(false);
    }

    public bool CheckSuperMode()
    {
        // Ends super time as it reports it, so only the first caller sees true.
        if (GetComponent<SuperMode>().IsSuperTime())
        {
            GetComponent<SuperMode>().ExitSuperTime();
            return true;
        }
        return false;
    }
}
