/*
 * Runs a 15-second target-practice round, showing remaining time, boxes hit and bullets used, then
 * accuracy and score once time runs out.
 */
using UnityEngine;
using UnityEngine.UI;

public class TargetPracticeRound : MonoBehaviour
{
    public GameObject Star;
    public Text Timer;
    public float timeleft;
    public bool timing;
    public int boxhit;
    public float totalbullets;
    private float accuracy;
    void Start()
    {
        boxhit = 0;
        totalbullets = 0;
    }

    // Update is called once per frame
    void Update()
    {
        // timeleft holds the end time, not a duration, so the countdown shown is timeleft minus
        // Time.time.
        if (timing == true && timeleft - Time.time > 0)
        {
            Timer.text = (timeleft - Time.time).ToString() + "\n Boxes hit: " + boxhit + "\n Bullets used:"+ totalbullets;
        }
        else
        {
            timing = false;

            if (boxhit != 0 && totalbullets != 0)
            {
                // totalbullets is a float, so this gives a fraction: 6 hits over 10 bullets gives
                // 0.6, shown as 60% with a score of 360.
                accuracy = (boxhit / totalbullets);
                Timer.text = "0.0000" + "\n Boxes hit: " + boxhit + "\n Bullets used:" + totalbullets + 
                    "\n Accuracy: " + accuracy*100 + "% \n Score: (Accuracy * boxes hit) = " + accuracy*100*boxhit;
            }
            Star.SetActive(true);
        }
    }

    public void StartGame()
    {
        Debug.Log("lmap");
        Star.SetActive(false);
        timeleft = Time.time + 15;
        timing = true;

        boxhit = 0;
        totalbullets = 0;
    }

}
