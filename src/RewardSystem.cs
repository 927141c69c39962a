/*
 * RollReward picks a random skin sprite from SkinManager and a random turret name, shows the skin,
 * and starts a three-second gift-opening motion. SaveReward removes the mission controller, stores
 * the skin for that turret through SkinManager, and returns to the menu scene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class RewardSystem : MonoBehaviour
{
    private SkinManager skinManager;
    public GameObject giftTop;
    public GameObject giftBottom;
    public GameObject skinReward;
    private Sprite wonSkin;
    private bool giftIsClicked = false;
    private string wonTurret;
    private float timePassed = 0;
    private float rewardOpenTime = 3;
    private readonly string[] turrets = {"BasicTurret", "BasicGoldTurret", "BasicGemTurret"};

    void Start()
    {
        skinManager = FindObjectOfType<SkinManager>();
    }


    void Update()
    {
        if (giftIsClicked)
        {
            // Unscaled time keeps the animation running while the game's time scale is 0.
            timePassed += Time.unscaledDeltaTime;
            if (timePassed < rewardOpenTime)
            {
                OpenGiftAnimation();
            }
        }
    }

    public void RollReward()
    {
        int skinsCount = skinManager.skins.Length;
        int turretsCount = turrets.Length;
        // skins must be non-empty; the same variable is reused below for the turret index.
        int rngSkin = Random.Range(0, skinsCount);
        UnityEngine.UI.Image skinComponent = skinReward.GetComponent<UnityEngine.UI.Image>();

        wonSkin = skinManager.skins[rngSkin];
        skinComponent.sprite = wonSkin;
        
        rngSkin = Random.Range(0, turretsCount);
        wonTurret = turrets[rngSkin];

        giftIsClicked = true;
    }

    private void OpenGiftAnimation()
    {
        // The gift moves a fixed amount per frame, not per second, so the distance covered in
        // three seconds depends on the frame rate.
        giftTop.transform.position = new Vector3(giftTop.transform.position.x, giftTop.transform.position.y + 0.4f);
        giftBottom.transform.position = new Vector3(giftBottom.transform.position.x, giftBottom.transform.position.y - 1f);
    }
   

    public void SaveReward()
    {
        RemoveRewardComponents();
        skinManager.SaveSkin(wonSkin, wonTurret);
        SceneManager.LoadScene("NewMenuScene 1");
    }

    private void RemoveRewardComponents()
    {
        var missionController = GetComponent<MissionController>();
        // removes components so it won't be shown next match
        Destroy(GameObject.FindGameObjectWithTag("Mission Controller"));
        Destroy(missionController);
    }
}
