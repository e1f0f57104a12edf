/*
 * Runs the player for one round. Update turns the horizontal and vertical axes into movement and
 * starts the round timer on the first non-zero input. OnCollisionEnter2D counts hits on objects
 * tagged "Gewinn" and moves that coin after each hit, and on reaching mustHaveCoins it ends the
 * round and writes the times to PlayerPrefs. Hits on "Gefahr" objects cost a life, hide the player
 * and schedule a respawn. spielGestartet is the shared round flag: Update sets it, a win or loss
 * clears it, and SpielNeuButton_Click resets the round only while it is false.
 */
using UnityEngine;
using UnityEngine.UI;

public class Spieler : MonoBehaviour
{
    public GameObject gewinn;
    public float mustHaveCoins;
    public float eingabefaktor = 10;
    public float xStart;
    public float xAenderung;
    private int anzahlCoins = 0;
    public int anzahlLives = 3;
    public Text Coins;
    public Text Lives;
    public float zeitStart;
    public bool spielGestartet = false;
    public Text zeitAnzeige;
    public Text letzteZeitAnzeige;
    public Text zeitAltanzeige;
    public Text info;
    private float zeitAlt;
    private float letzteZeit;
    public float zeitIST;
    public Button neuesSpiel;
    public Button spielBeenden;
   

    void Awake()
    {
        Cursor.visible = false;
        neuesSpiel.gameObject.SetActive(false);
        spielBeenden.gameObject.SetActive(false);
    }

    void Start()
    {
        Coins.text = "Coins: 0 / " + mustHaveCoins;
        if (PlayerPrefs.HasKey("zeitAlt"))
        {
            zeitAlt = PlayerPrefs.GetFloat("zeitAlt");
            zeitAltanzeige.text = string.Format("Best Time: {0,6:0.0} sec.", zeitAlt);

        }
        if (PlayerPrefs.HasKey("letzteZeit"))
        {
            letzteZeit = PlayerPrefs.GetFloat("letzteZeit");
            letzteZeitAnzeige.text = string.Format("Last Time: {0,6:0.0} sec.", letzteZeit);

        }
        xStart = transform.position.x;
        xAenderung = Random.Range(1.9f, 2) * Time.deltaTime;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKey(KeyCode.Escape))
        {
            Application.Quit();
        }
        float xWert = Input.GetAxis("Horizontal");
        float yWert = Input.GetAxis("Vertical");

        // Any downward input skips the rest of the frame, so the player never moves down, and on
        // that frame the timer neither starts nor redraws.
        if (yWert < 0)
        {
            return;
        }

        float xPos;
        float yPos;
        xPos = transform.position.x;
        xPos = xPos + xWert * eingabefaktor * Time.deltaTime;
        // Only x is clamped, to the range -8.3 to 8.3; y is not clamped here.
        if (xPos > 8.3f)
        {
            xPos = 8.3f;
        }
        if (xPos < -8.3f)
        {
            xPos = -8.3f;
        }
        yPos = transform.position.y + yWert * eingabefaktor * Time.deltaTime;
        transform.position = new Vector3(xPos, yPos, 0);
        if (spielGestartet == false)
        {
            // The round starts on the first frame with any non-zero axis value, and the start time
            // is taken from that frame.
            if (xWert != 0 || yWert != 0)
            {
                spielGestartet = true;
                zeitStart = Time.time;
                info.enabled = false;
            }
        }
        if (spielGestartet == true)
        {
            zeitAnzeige.text = string.Format("Time: {0,6:0.0} sec.", Time.time - zeitStart);
        }

    }
    
    void OnCollisionEnter2D(Collision2D coll)
    {
        if (coll.gameObject.tag == "Gewinn")
        {
            float xPos;
            float yPos;
            anzahlCoins++;
            // The count is raised before this test, so with mustHaveCoins = 5, hits one to four
            // only update the text and the fifth hit ends the round.
            if (anzahlCoins < mustHaveCoins)
            {
                Coins.text = "Coins: " + anzahlCoins + " / " + mustHaveCoins;

            }
            else
            {
                gameObject.SetActive(false);
                gewinn.SetActive(false);
                Coins.text = "Coins: " + anzahlCoins + " / " + mustHaveCoins;
                info.enabled = true;
                info.text = "You win!";
                zeitIST = Time.time - zeitStart;
                // zeitAlt keeps its default of 0 when no best time was stored, so the first win
                // always counts as a best. For example, a best of 12.4 and a round of 10.1 writes
                // both keys and sets zeitAlt to 10.1.
                if (zeitAlt == 0 || zeitIST < zeitAlt)
                {
                    PlayerPrefs.SetFloat("zeitAlt", Time.time - zeitStart);
                    PlayerPrefs.SetFloat("letzteZeit", Time.time - zeitStart);
                    zeitAlt = zeitIST;
                    Cursor.visible = true;
                    neuesSpiel.gameObject.SetActive(true);
                    spielBeenden.gameObject.SetActive(true);
                    spielGestartet = false;
                }
                else
                {
                    PlayerPrefs.SetFloat("letzteZeit", Time.time - zeitStart);
                    Debug.Log("Spielzeit ist größer als AltZeit!");
                    Cursor.visible = true;
                    neuesSpiel.gameObject.SetActive(true);
                    spielBeenden.gameObject.SetActive(true);
                    spielGestartet = false;
                }

            }

            // The coin is moved after every hit, the winning one included. Its row comes from the
            // count after the increment: 0 or 1 coins gives -2.7, 2 or 3 gives 0.15, and 4 or more
            // gives 3.
            xPos = Random.Range(-8f, 8f);
            if (anzahlCoins < 2)
            {
                yPos = -2.7f;
            }
            else
            {
                if (anzahlCoins < 4)
                {
                    yPos = 0.15f;
                }
                else
                {
                    yPos = 3f;
                }
            }
            gewinn.transform.position = new Vector3(xPos, yPos, 0);
        }
        else
        if (coll.gameObject.tag == "Gefahr")
        {
            anzahlLives--;
            Lives.text = "Lives: " + anzahlLives;
            gameObject.SetActive(false);
            // With lives left, NaechstesLeben runs two seconds later and brings the player back.
            // At zero lives the round ends, and the same buttons as on a win are shown.
            if (anzahlLives > 0)
            {
                Invoke("NaechstesLeben", 2);
            }
            else
            {
                gewinn.SetActive(false);
                Lives.text = "Lives: 0";
                info.enabled = true;
                info.text = "You Lost!";
                Cursor.visible = true;
                neuesSpiel.gameObject.SetActive(true);
                spielBeenden.gameObject.SetActive(true);
                spielGestartet = false;

            }

        }

    }

    void NaechstesLeben()
    {
        // This respawn point is the same as the start position set in SpielNeuButton_Click.
        transform.position = new Vector3(0f, -4.4f, 0);
        gameObject.SetActive(true);
    }

    public void SpielNeuButton_Click()
    {
        // Clicks are ignored while a round is running, so the counters cannot be reset in the
        // middle of play.
        if (spielGestartet == true)
        {
            return;
        }
        anzahlCoins = 0;
        anzahlLives = 3;
        // These locals hide the fields of the same names, so only the displayed texts are
        // refreshed and the fields keep their values.
        float zeitAlt = 0;
        float letzteZeit = 0;
        

        if (PlayerPrefs.HasKey("zeitAlt"))
        {
            zeitAlt = PlayerPrefs.GetFloat("zeitAlt");
            
        }
        if (PlayerPrefs.HasKey("letzteZeit"))
        {
            letzteZeit = PlayerPrefs.GetFloat("letzteZeit");

        }

        Coins.text = "Coins: 0" + " / " + mustHaveCoins;
        Lives.text = "Lives: 3";
        zeitAnzeige.text = "Time: 0.0 sec.";
        zeitAltanzeige.text = string.Format("Best Time: {0,6:0.0} sec.", zeitAlt);
        letzteZeitAnzeige.text = string.Format("Last Time: {0,6:0.0} sec.", letzteZeit);
        neuesSpiel.gameObject.SetActive(false);
        spielBeenden.gameObject.SetActive(false);
        Cursor.visible = false;
        info.text = "The game starts when you press any key.\nUse the arrow keys to steer the black player.\nCollect green points and avoid red opponents.";
        transform.position = new Vector3(0f, -4.4f, 0);
        gameObject.SetActive(true);
        // The coin returns to the first row, which matches the row used for fewer than two coins.
        gewinn.transform.position = new Vector3(4f, -2.7f, 0);         
        gewinn.SetActive(true);

    }

    public void SpielBeendenButton_Click()
    {
        Application.Quit();
    }
}
