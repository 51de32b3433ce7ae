using UnityEngine;
using TMPro;
using I2.Loc;
using CodeStage.AntiCheat.ObscuredTypes;
#if UNITY_5_3
using UnityEngine.SceneManagement;
#endif

public class TutorialController : MonoBehaviour {

  public  GameObject tutorial;

    public TextMeshPro Rule;

    public TextMeshPro Good;
    public TextMeshPro Bad;

    public TextMeshPro header;
    public TextMeshPro bonusesHeader;

    int deads;


    public GameObject player;
    public GameObject enemy;

    public GameObject playerT;
    public GameObject enemyT;

    public bool isRunning;

    public bool canShowTutorail;

    public GameObject goodBonus;

    public SpriteRenderer goodBonusS;
    public SpriteRenderer badBonusS;

    Color goodColor;
    Color badColor;

    public float timerStart = 4;
    float timer;

    public GameObject toHide;


    // Use this for initialization
    void Start () {
        canShowTutorail = true;

        deads = ObscuredPrefs.GetInt("Deaths") + ObscuredPrefs.GetInt("Suicides");

        if (deads < 3 && !CharacterControllerScript.gameIsRunning && !CharacterControllerScript.isDead)
        {
            ShowTutorial();
        }
        else
        {
            HideTutorial();
        }

        goodColor = ObscuredPrefs.GetColor("PlayerColor");
        badColor = ObscuredPrefs.GetColor("EnemyColor");

        if (ObscuredPrefs.GetBool("Inverted"))
        {
            goodColor = InvertColor(goodColor);
            badColor = InvertColor(badColor);
        }

        if(deads > 15)
        {
            timerStart *= 2;
        }

    }
	
	// Update is called once per frame
	void Update () {

        if (canShowTutorail)
        {
            timer += Time.deltaTime;
            if (timer >= timerStart && !tutorial.activeSelf && !CharacterControllerScript.isDead && !CharacterControllerScript.gameIsRunning && !ObscuredPrefs.GetBool("Rank_1"))
            {
                ShowTutorial();
            }

            if (Input.GetKeyUp(KeyCode.Escape))
            {
                timer = 0;
                if (tutorial.activeSelf)
                {
                    CharacterControllerScript.touches = 0;
                    HideTutorial();
                }
            }

            if (Input.touchCount > 0)
            {
                if (Input.GetTouch(0).phase == TouchPhase.Began && !CharacterControllerScript.gameIsRunning)
                {
                    timer = 0;
                    if (tutorial.activeSelf)
                    {
                        CharacterControllerScript.touches = 0;
                        HideTutorial();
                    }
                }
            }
        }
    }

    public void TutorialToggle()
    {
        if (!CharacterControllerScript.gameIsRunning && canShowTutorail)
        {
            timer = 0;
            if (CharacterControllerScript.touches > 0)
            {
                if (!tutorial.activeSelf)
                {
                    ShowTutorial();
                }
                else
                {
                    CharacterControllerScript.touches = 0;
                    HideTutorial();
                }
            }
            else
            {
                CharacterControllerScript.touches = 0;
                HideTutorial();
            }
        }
    }

    void ChangeColors()
    {

        goodColor = ObscuredPrefs.GetColor("PlayerColor");
        badColor = ObscuredPrefs.GetColor("EnemyColor");

        if (ObscuredPrefs.GetBool("Inverted"))
        {
            goodColor = InvertColor(goodColor);
            badColor = InvertColor(badColor);
        }

        goodBonusS.color = goodColor;
        badBonusS.color = badColor;

        foreach (SpriteRenderer srs in enemyT.GetComponentsInChildren(typeof(SpriteRenderer), true))
        {
            srs.color = badColor;
        }
        foreach (SpriteRenderer srs in playerT.GetComponentsInChildren(typeof(SpriteRenderer), true))
        {
            srs.color = goodColor;
        }

        goodBonus.GetComponent<SpriteRenderer>().color = goodColor;
    }

    public void ShowTutorial()
    {
        ChangeColors();
        if (tutorial != null)
        {
            if (!tutorial.activeSelf)
            {
                tutorial.SetActive(true);
            }
                
        }
        if (player.activeSelf && enemy.activeSelf)
        {
            player.SetActive(false);
            enemy.SetActive(false);
        }
        toHide.SetActive(false);
        isRunning = true;
    }

    public void HideTutorial()
    {
        if (tutorial != null)
        {
            if (tutorial.activeSelf)
            {
                tutorial.SetActive(false);
            }
        }

        if (!player.activeSelf && !enemy.activeSelf)
        {
            player.SetActive(true);
            enemy.SetActive(true);
        }
        
        toHide.SetActive(true);
        isRunning = false;

    }

    Color InvertColor(Color color)
    {
        return new Color(1.0f - color.r, 1.0f - color.g, 1.0f - color.b, color.a);
    }
}
