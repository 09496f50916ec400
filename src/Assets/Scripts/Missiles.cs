/*
 * Fires a missile when L is pressed. Start loads a prefab from Resources by name. Shoot spawns a
 * local copy at this object's position, gives it the camera's rotation and sets its Rigidbody
 * velocity.
 */
using UnityEngine;

public class Missiles : MonoBehaviour
{
    GameObject Missile;

    public Camera bulletsource;

    private int bulletspeed ;
    private float  spread ;

    // Start is called before the first frame update
    void Start()
    {
        bulletspeed = 20;
        Missile = Resources.Load("MIsil") as GameObject;
        spread = .02f;
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetKeyDown("l"))
        {
            Shoot();
        }
    }
    void Shoot()
    {
        GameObject missile = Instantiate(Missile);
        missile.transform.position = this.transform.position;
        //rotate bullet and add speed
        missile.transform.rotation = bulletsource.transform.rotation;
        Rigidbody RB = missile.GetComponent<Rigidbody>();
        // Each axis of the camera's forward vector gets a random offset within ±0.02 before the
        // vector is scaled by 20. For example, forward (0,0,1) gives a velocity near (0,0,20),
        // with up to 0.4 of drift on each axis.
        RB.velocity = new Vector3(bulletsource.transform.forward.x + Random.Range(-spread, spread), bulletsource.transform.forward.y + Random.Range(-spread, spread) , bulletsource.transform.forward.z + Random.Range(-spread, spread)) * bulletspeed;
    }
}
