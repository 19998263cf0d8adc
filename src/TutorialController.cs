/*
 * Loads and instantiates the current environment's tutorial prefab from Resources on Start.
 */
using UnityEngine;

public class TutorialController : MonoBehaviour {

    public GameObject SpawnTutorial;
    private LocationManager locationManager;
    private GameManager gamemanager;
    void Start()
    {
        GameObject temp = GameObject.FindWithTag("GameManager");
        locationManager = (LocationManager)temp.GetComponent(typeof(LocationManager));

        gamemanager = (GameManager)temp.GetComponent(typeof(GameManager));


        // The prefab path is "tutorialbundles/" followed by the environment's Tutorial name.
        GameObject gg = (GameObject)Instantiate(Resources.Load("tutorialbundles/" + gamemanager.environment.Tutorial));
    }

    // Update is called once per frame
    void Update()
    {
  
    }
}
