// The host's scenes: what Unity would load for each build index, made as plain objects with the
// fields that the scenes set. Sprites and sound clips are blank placeholders or left empty.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Scenes
{
    /// <summary>
    /// Index 0 is the menu, 1 the level list, 2 the bus selection, and any other index a level.
    /// Engine.Load calls this while its loading flag is set, so no script here gets Awake until the
    /// whole scene exists; then Load wakes the scripts of every active object.
    /// </summary>
    public static void Build(int index)
    {
        if (index == 0) New("MainMenu", null, typeof(MainMenuScene), typeof(AudioSource));
        else if (index == 1) LevelList();
        else if (index == 2) BusSelection();
        else Level();
    }

    static GameObject New(string name, Transform parent = null, params Type[] components)
    {
        GameObject gameObject = new GameObject(name, components);
        // The parent setter keeps the world position, so localPosition is zeroed after it to put
        // each new object at its parent's origin.
        gameObject.transform.parent = parent;
        gameObject.transform.localPosition = Vector3.zero;
        return gameObject;
    }

    static GameObject Hidden(string name, Transform parent = null, params Type[] components)
    {
        GameObject gameObject = New(name, parent, components);
        // Objects made inactive are skipped by the wake after loading; their scripts get Awake and
        // OnEnable only when SetActive(true) is called later.
        gameObject.SetActive(false);
        return gameObject;
    }

    static Transform Place(string name, Transform parent, Vector3 localPosition)
    {
        Transform place = New(name, parent).transform;
        place.localPosition = localPosition;
        return place;
    }

    // A panel waiting below the screen for its script to slide it in.
    static GameObject OffScreen(string name)
    {
        GameObject panel = New(name, null, typeof(RectTransform));
        // Children made under the panel also sit at (0, -1000, 0), since New places them at the
        // parent's origin, and they follow the panel when it moves.
        panel.transform.position = new Vector3(0, -1000, 0);
        return panel;
    }

    static void LevelList()
    {
        LevelSelection list = New("LevelSelection", null, typeof(LevelSelection), typeof(AudioSource)).GetComponent<LevelSelection>();
        list.levelPanals = OffScreen("LevelPanel").transform;
        // The ten locks and ten time texts, numbered 1 to 10, are children of the level panel, so
        // they move with it.
        list.locks = Enumerable.Range(1, 10).Select(i => New("Lock" + i, list.levelPanals).transform).ToArray();
        list.levelTime = Enumerable.Range(1, 10).Select(i => New("LevelTime" + i, list.levelPanals, typeof(Text)).transform).ToArray();
        list.loading = Hidden("Loading").transform;
    }

    static void BusSelection()
    {
        GunSelection selection = New("GunSelection", null, typeof(GunSelection), typeof(AudioSource)).GetComponent<GunSelection>();
        selection.mainPanal = OffScreen("MainPanel");
        selection.misc = OffScreen("Misc");
        Transform panel = selection.mainPanal.transform;
        selection.Cars = new[] { New("Bus1", panel), Hidden("Bus2", panel) };
        selection.Specs = Enumerable.Range(1, 4).Select(i =>
        {
            GameObject spec = New("Spec" + i, panel);
            New("SpecBar" + i, spec.transform, typeof(Image));
            return spec;
        }).ToArray();
        selection.levellock = New("BusLock", panel).transform;
        selection.carselectiontext = New("Price", panel, typeof(Text)).GetComponent<Text>();
        selection.totalcashyouhave = New("Cash", selection.misc.transform, typeof(Text)).GetComponent<Text>();
        selection.loading = Hidden("Loading").transform;
        selection.notHaveCash = Hidden("NoCash").transform;
    }

    // A level: the road runs north along z from the bus at 0; mission m picks up at 100 + 200m and
    // drops off 100 further on, each station facing north.
    static void Level()
    {
        // GameManager's Awake reads GameController's Cars from this same object, so both must sit
        // here and Cars must be filled before the scene is woken. That holds because Load wakes
        // objects only after Build returns.
        GameObject camera = New("RCCMainCamera", null, typeof(RCC_Camera), typeof(GameController), typeof(GameManager));
        GameController controller = camera.GetComponent<GameController>();
        controller.GameControls = New("GameControls");
        controller.PauseButton = New("PauseButton", null, typeof(Button));
        controller.PauseDialoge = Hidden("PauseDialoge");
        controller.GameOverDialoge = Hidden("GameOverDialoge");
        Transform dialog = controller.GameOverDialoge.transform;
        controller.TimeGameOver = New("TimeGameOver", dialog, typeof(Text));
        controller.ScoreGameOver = New("ScoreGameOver", dialog, typeof(Text));
        controller.GameOverImage = New("GameOverImage", dialog, typeof(Image));
        controller.Nextbutton = New("Nextbutton", dialog);
        controller.gamePlayCash = New("gamePlayCash", null, typeof(Text));
        controller.passangerMissed = Hidden("passangerMissed", null, typeof(RectTransform));
        controller.passangerMissed.transform.localScale = new Vector3(0.5f, 0.5f, 1f);
        controller.GameOver = new Sprite();
        GameManager manager = camera.GetComponent<GameManager>();
        // There is one mission panel, whose Text child GameManager fills with the current and
        // total counts as current/total.
        manager.missionPanels = new[] { New("MissionPanel") };
        manager.missionInfo = New("MissionInfo", manager.missionPanels[0].transform, typeof(Text)).GetComponent<Text>();
        // Timer looks up TimerText with GameObject.Find, which finds only active objects, so it is
        // made shown.
        New("TimerText", null, typeof(Text));
        New("PTimer", null, typeof(Text));
        New("MiniMap", null, typeof(bl_MiniMap));
        New("TrafficAI", null, typeof(AIContoller));
        New("Dashboard", null, typeof(RCC_DashboardInputs), typeof(RCC_UIDashboardDisplay), typeof(Text));
        // The missions run along z: mission 0 picks up at 100 and drops at 200, mission 1 at 300
        // and 400, and mission 2 at 500 and 600.
        Passangers[] missions = Enumerable.Range(0, 3).Select(m => new Passangers
        {
            pickpoint = Station("Pick", m, 100 + 200 * m),
            dropPoint = Station("Drop", m, 200 + 200 * m),
            dropTime = 60
        }).ToArray();
        GameObject driveControls = New("DriveControls", controller.GameControls.transform);
        controller.Cars = new[] { Bus("Bus1", missions, driveControls), Bus("Bus2", missions, driveControls) };
    }

    // A station with its ground under the road, and two passengers waiting or two drop spots beside it.
    static Transform Station(string tag, int mission, float z)
    {
        GameObject station = New(tag + (mission + 1), null, typeof(WorkerManager));
        station.tag = tag;
        station.transform.position = new Vector3(0, 0, z);
        GameObject ground = New("Ground", station.transform, typeof(BoxCollider));
        // The ground box is 8 wide, 1 high and 16 long, centred 1 below the station. Its top is
        // therefore at y = -0.5 and it covers z - 8 to z + 8, which for mission 0's pick-up is z
        // 92 to 108.
        ground.transform.localPosition = new Vector3(0, -1, 0);
        ground.GetComponent<BoxCollider>().size = new Vector3(8, 1, 16);
        WorkerManager stop = station.GetComponent<WorkerManager>();
        // There are two spots at local (6, 0, 0) and (6, 0, 2). At a pick-up they become the
        // passengers, whose parent is the station, and WorkerManager uses that parent to tell
        // boarding from alighting.
        Transform[] spots = Enumerable.Range(0, 2).Select(i => Place(tag == "Pick" ? "Passenger" : "DropSpot", station.transform, new Vector3(6, 0, 2 * i))).ToArray();
        if (tag == "Pick") stop.workers = spots.Select(s => s.gameObject.AddComponent<Workers>()).ToArray();
        else stop.dropPos = spots;
        // Only mission 0's pick-up starts active. Every other station stays out of reach of
        // FindObjectsOfType and GameObject.Find until it is activated.
        station.SetActive(tag == "Pick" && mission == 0);
        return station.transform;
    }

    static GameObject Bus(string name, Passangers[] missions, GameObject controls)
    {
        GameObject bus = Hidden(name, null, typeof(RCC_CarControllerV3), typeof(Rigidbody), typeof(Animation), typeof(parking));
        parking parking = bus.GetComponent<parking>();
        parking.passanger = missions;
        parking.Controls = controls;
        // Host's show reads the door's animation state under this name; the stub's Animation
        // creates that state on first use.
        parking.animationName = "door";
        parking.seatPosition = Enumerable.Range(1, 4).Select(i => Place("Seat" + i, bus.transform, new Vector3(0, 1, i))).ToList();
        New("Chassis", bus.transform, typeof(ChassisEffect));
        // The door at local (1.5, 0, 3) carries Paths; WorkerManager walks each passenger to the
        // door's transform on the way to its place.
        Place("Door", bus.transform, new Vector3(1.5f, 0, 3)).gameObject.AddComponent<Paths>();
        return bus;
    }
}
