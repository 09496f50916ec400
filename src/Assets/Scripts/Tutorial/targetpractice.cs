/*
 * Puts a target box at a random spot and, while a round is being timed, moves it elsewhere and
 * counts a hit each time something enters its trigger.
 */
using UnityEngine;

public class targetpractice : MonoBehaviour
{
    public Vector3 Spawn;
    public int ragne;
    public GameObject Targets;

    public TargetPracticeRound lul;
    void Start()
    {
        // Integer ranges exclude the upper bound, so the height is -2 to 1.
        Spawn = new Vector3(Random.Range(-ragne, ragne), Random.Range(-2, 2), Random.Range(-ragne, ragne));
        transform.position = Spawn;
   }

    // Update is called once per frame
    void Update()
    {
        
    }

    void OnTriggerEnter(Collider other)
    {
       if(lul.timing == true)
        {
            Spawn = new Vector3(Random.Range(-ragne, ragne), Random.Range(-2, 2), Random.Range(-ragne, ragne));
            transform.position = Spawn;

            lul.boxhit++;
        }
    }
}
