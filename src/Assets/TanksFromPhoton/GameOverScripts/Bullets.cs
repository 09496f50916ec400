/*
 * Handles local firing for a player. Left mouse fires 17mm shots while the heat budget
 * cooldownLimit is above zero, Space fires 17mm shots without using the budget, and F fires 42mm
 * shots. All three share one rate gate, attackrate, which is set to the current time plus
 * 1/attackspeed. Bullets are plain local instances, not networked, and are destroyed after 3 or 4
 * seconds.
 */
using UnityEngine.UI;
using UnityEngine;

public class Bullets : MonoBehaviour
{
    private GameObject prefab;
    private GameObject prefab1;
    public float bulletspeed;
    private float attackrate = 1f/100;
    public float attackspeed;
    public Camera bulletsource;
    public TargetPracticeRound lul;
    public float cooldownLimit;
    public float cooldownPerSecond;
    public Slider slider;

    public static int bulletheat = 10;
    // Start is called before the first frame update
    void Start()
    {
        prefab = Resources.Load("17mm") as GameObject;
        prefab1 = Resources.Load("42mm") as GameObject;
        InvokeRepeating("AddCooldown",1f,1f);
        cooldownLimit = 240;
        cooldownPerSecond = 40;
    }

    // Update is called once per frame
    void Update()
    {   
        // The bar is refreshed before the lul check, so it still updates when no practice round is
        // assigned.
        setBar(cooldownLimit);
        if(lul == null) return;
        // The cursor stays locked only while the practice round is timing.
        if(lul.timing)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
        else{
            Cursor.lockState = CursorLockMode.None;
        }
        if (Input.GetMouseButton(0)&&Time.time >= attackrate&&cooldownLimit>0) 
        {
            // With attackspeed 10, the next shot is allowed 0.1 seconds later.
            attackrate = Time.time + (1/attackspeed);
            Shoot();
            // At 10 heat per shot, a full budget of 240 allows 24 left-click shots before it
            // reaches 0.
            cooldownLimit -= bulletheat;
            if(lul.timing) lul.totalbullets+=1;
        }
        else if (Input.GetKey(KeyCode.Space)&&Time.time >= attackrate)
        {
            attackrate = Time.time + (1/attackspeed);
            Shoot();
            if(lul.timing) lul.totalbullets+=1;
        }
        if (Input.GetKey("f"))
        {   
            if(Time.time >= attackrate){
            attackrate = Time.time + (1/attackspeed);
            ShootLarge();
            }
        }
    }
    void AddCooldown()
    {   
        // AddCooldown runs once per second. It adds 40 only when the budget is below 240, and the
        // clamp then caps it, so 220 becomes 240, not 260.
        if(cooldownLimit<240) cooldownLimit +=cooldownPerSecond;
        Debug.Log(cooldownLimit);
        cooldownLimit = Mathf.Clamp(cooldownLimit,0,240f);
    }
    private void Shoot() {
        GameObject m_Bullet = Instantiate(prefab);
        // The shot spawns one unit ahead along the camera's forward axis, so it starts in front of
        // the shooter.
        m_Bullet.transform.position = transform.position + bulletsource.transform.forward;
        Rigidbody m_Rigidbody = m_Bullet.GetComponent<Rigidbody>();
        m_Rigidbody.velocity = bulletsource.transform.forward*bulletspeed;
        Destroy(m_Bullet,3);
    }
    private void ShootLarge() {
        GameObject m_Bullet = Instantiate(prefab1);
        m_Bullet.transform.position = transform.position + bulletsource.transform.forward;
        Rigidbody m_Rigidbody = m_Bullet.GetComponent<Rigidbody>();
        m_Rigidbody.velocity = bulletsource.transform.forward*bulletspeed;
        Destroy(m_Bullet,4);
    }
    void setBar(float num)
    {
        slider.value=(num);
    }
}
