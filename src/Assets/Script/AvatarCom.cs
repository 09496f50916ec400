using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Photon.Pun;
using Photon.Realtime;
using System;

/*
 Player component, it has access to everything needed to run the game like:
Move(movement script)
Rigidbody
Attackcommands
Gui
 */

public class AvatarCom : MonoBehaviour
{
    /// <summary>
    /// Drives the local player: firing, heat, health, the HUD and the round timers. Every copy runs
    /// Start, but Update returns early for copies that are not the owner's.
    /// </summary>
    private PhotonView PV;
    public static int bulletheat = 10; //Bullet heat affects cooldownlimit just how fast the bullet is, it can only go so high as it to when Bullet speed is maxed.
    private AvatarSetup avatarsetup;

    private float attackrate = 1f;

    public Transform bulletorg;
    private GameObject prefab;
    private GameObject prefab1;
    private GameObject Missile;

    public float spread; //If it's 0 it;s fake hitscan.
    public float bulletspeed; //Bullet speed
    public float attackspeed;// Attack rate per seconds
    public bool doubledamage;


    //For health
    public Text HPB;    //health as a number 
    public Slider healthbar; //health as a bar
    public double currentHealth;    //current health
    public Image healthcolour; //health colour have no purpose other than decorative. Unless supposet to be a mecahnic
    public bool ded; //is player dead


    private bool FiringLargeBullets = false;
    /// <summary>
    /// Heat rises by bulletheat per small shot and 10× that per large shot. AddCooldown takes
    /// cooldownPerSecond off once a second.
    /// </summary>
    public float cooldownLimit; //to calculate cooldown, what ever value it is cooldownlimit then it's going to take damage, the bigger the number the more ou can shoot.
    public float cooldownPerSecond; //how fast does the number reduce deafult is 10.

    public Slider CooldownBar; //cooldown as a bar visiability is not quite the same to cooldownlimit value
    public Text Cooldowntext; //heat text

    public TextMesh runicTimer; //text to show the timer.
    private float timeUp = 10f;
    public bool timing = false;
    public bool near;
    public bool nearegen;

    public Text AmmoText;
    public Text Gametext; //3 2 1
    public Text InfoText;
    public int SetupAmmo; //How much ammo to spawn with

    private int Shot; //Tracks how many bullets shot

    public int Team; //Decide the team, 1 or 2

    private bool pause;

    private MeshRenderer MS; //mesh renderere	

    public Material[] NolagMatArr; //materails 0 = red, 1 = blue, 2 = black.

    [SerializeField]
    private GameObject pauseUI;

    public Button Disconnect; //Leavegame using button


    [SerializeField]
    private GameObject DamageUI; //to change the colour of healthbar

    public Text timeronTop;

    private bool doublebarrel;

    void Start()
    {
        PV = GetComponent<PhotonView>();
        avatarsetup = GetComponent<AvatarSetup>();

        prefab = Resources.Load("17mm") as GameObject;
        prefab1 = Resources.Load("42mm") as GameObject;
        Missile = Resources.Load("MIsil") as GameObject;
        ded = false;
        InvokeRepeating("AddCooldown", 1f, 1f); //Cool down.
        // The inspector heat value is kept when the setup limit is zero or negative, as the Tank's
        // -1 is.
        if (avatarsetup.CooldownLimit > 0) cooldownLimit = 0;
        cooldownPerSecond = 10;

        // Team comes from the spawn side. z above -1.49 is team 1, otherwise team 2.
        Team = (this.transform.position.z > -1.49) ? 1 : 2;
        Debug.Log("Team " + Team);
        SetupAmmo = GetComponent<AvatarSetup>().Ammo;
        if (AmmoText.enabled) AmmoText.color = new Color(0f, 247f, 255f);
        currentHealth = GetComponent<AvatarSetup>().HP;
        healthbar.maxValue = GetComponent<AvatarSetup>().HP;
        Cursor.lockState = CursorLockMode.Locked;
        // The material swaps act on the last child's renderer, so the avatar model must stay the
        // last child.
        MS = this.transform.GetChild(this.transform.childCount - 1).GetComponent<MeshRenderer>();
        Disconnect.onClick.AddListener(LeaveGame);
        if (PhotonNetwork.IsMasterClient) StartCoroutine("Startext");

        spread = 0.005f;  //hotfix for random
        PV.RPC("Turnwhite", RpcTarget.All);

        // Remote copies drop their HUD. Code that runs on every copy checks IsMine or null before
        // touching these fields.
        if (!(PV.IsMine))
        {
            healthbar.gameObject.SetActive(false);
            HPB.gameObject.SetActive(false);
            healthcolour.gameObject.SetActive(false);
            DestroyImmediate(healthbar);
            Destroy(HPB);
            Destroy(healthcolour);
            Destroy(Gametext);
            CooldownBar.gameObject.SetActive(false);
            Cooldowntext.gameObject.SetActive(false);
            Destroy(CooldownBar);
            Destroy(Cooldowntext);
            Destroy(runicTimer);
            Destroy(timeronTop);
            Destroy(InfoText);
            Destroy(AmmoText);
        }

        // This is a warm-up shot. Shot-- undoes its count. For character 0 it also flips
        // doublebarrel on, so attackrate is halved, from 1 to 0.5.
        Shoot();
        Shot--;
        if (doublebarrel) attackrate /= 2; //brings it to normal
        // Only character 3 keeps its inspector bullet speed. Every other character fires at 20.
        if (avatarsetup.returnchar() != 3) bulletspeed = 20f;
    }

    // Update is called once per frame
    void Update()
    {
        if (!(PV.IsMine))
        {
            return;
        }
        if (AmmoText.enabled) AmmoText.text = "" + Shot;
        currentHealth = Mathf.Clamp((float)currentHealth, 0, avatarsetup.HP); //no overhealing or negative healing, so just clamps it

        HPB.text = currentHealth.ToString("f0"); //Healthslider value
        Cooldowntext.text = cooldownLimit.ToString("f0");
        // Pitch is shown as 360 minus euler x, so an euler x of 350 reads as 10.00.
        InfoText.text = "Pitch: " + (360-this.transform.eulerAngles.x).ToString("f2") + "\n"+ SetupAmmo;
        if (currentHealth >= 0)
        {
            if (Input.GetKeyDown(KeyCode.Space) && Time.time >= attackrate)
            {
                // The next allowed shot is 1/attackspeed seconds away. With attackspeed 4 that is
                // 0.25 s. An attackspeed of 0 gives +Infinity, which blocks every later shot.
                attackrate = Time.time + 1f / attackspeed;
                if (Playerinfo.PI.role == 2 && PV.IsMine && SetupAmmo > 0)
                {
                    PV.RPC("Shoot", RpcTarget.All);
                    SetupAmmo--;
                }
            }
            if (Input.GetMouseButtonDown(0)) //Shooting no delay if not spamming
            {
                // Role 3 fires once per click, not by holding. A large shot adds bulletheat*10
                // heat (100 at the default 10). A small shot adds 10.
                if (Playerinfo.PI.role == 3 && SetupAmmo > 0)
                {
                    if (!FiringLargeBullets)
                    {
                        PV.RPC("ShootLarge", RpcTarget.All);
                        SetupAmmo--;
                        cooldownLimit += bulletheat * 10; //This little bit here adds to the cooldown.
                    }
                    else
                    {
                        PV.RPC("Shoot", RpcTarget.All);
                        SetupAmmo--;
                        cooldownLimit += bulletheat; //This little bit here adds to the cooldown.
                    }
                }
                else if (Playerinfo.PI.role == 6 && Time.time >= attackrate)
                {
                    PV.RPC("ShootaMissile", RpcTarget.All);
                }
            }

            if (Input.GetMouseButton(0) && Time.time >= attackrate)//holding the mouse button.
            {
                attackrate = Time.time + 1 / attackspeed;
                // Roles 3 and 6 are left out here because their firing is handled per click above.
                if (SetupAmmo > 0 && Playerinfo.PI.role != 6 && Playerinfo.PI.role != 3)
                {
                    PV.RPC("Shoot", RpcTarget.All);
                    SetupAmmo--;
                    cooldownLimit += bulletheat; //This little bit here adds to the cooldown.
                }

            }
            // Heat past twice the limit costs HP in proportion to the excess. With limit 240, heat
            // 530 and HP 100, that is 50/250*100 = 20 HP, and heat is then pinned at 480.
            if (cooldownLimit > 2 * avatarsetup.CooldownLimit) //them guns go bung
            {
                currentHealth -= ((cooldownLimit - 2* avatarsetup.CooldownLimit) / 250) * avatarsetup.HP; //this one is going to hurt bad.
                cooldownLimit = 2 * avatarsetup.CooldownLimit;
            }
            else if (cooldownLimit > avatarsetup.CooldownLimit && !IsInvoking("OverheatTakeDamage"))
            {
                InvokeRepeating("OverheatTakeDamage", 0f, 0.1f); //take damage because of overheat
            }
        }
        // GetKey repeats every frame the key is held, so ammo and health change per frame, not per
        // press.
        if (Input.GetKey(KeyCode.V)) //Giving guns
        {
            SetupAmmo += 150;
            currentHealth -= 10; //And taking down health.
            Debug.Log(PhotonNetwork.GetPing()); //To check ping
            this.transform.rotation = Quaternion.Euler(0, 180, 0);
        }
        if (Input.GetKey(KeyCode.P) && Input.GetKey(KeyCode.L))
        {
            SetupAmmo = 1000;
            currentHealth = 1000;
            doubledamage = true;
            cooldownPerSecond = 1000f;
            // AddCooldown is cancelled next because its clamp would otherwise raise this negative
            // heat back to 0 within a second.
            cooldownLimit = -1e14f;
            CancelInvoke("AddCooldown");
        }
        if (Input.GetKey(KeyCode.LeftBracket) && Input.GetKeyDown(KeyCode.RightBracket)) //reload the game if stuck
        {
            // AllViaServer makes every client, the sender included, reload together.
            PV.RPC("ReloadScene", RpcTarget.AllViaServer);
        }
        healthbar.value = (int)currentHealth;
        CooldownBar.value = cooldownLimit;
        if (currentHealth <= 0)
        {
            // 0.1 is above zero, so this block and its RPC do not run again next frame. The f0
            // text and the int bar still show 0.
            currentHealth = 0.1; //purely because they wanted 0.0 to be exp.
            ded = true;
            GetComponent<AvatarSetup>().stopmove(); //just static you.
            Cursor.lockState = CursorLockMode.None;
            PV.RPC("Deadcolour", RpcTarget.All);
        }

        //for running counting
        if (timing)
        {
            // timeUp is an absolute time set by TimeMe, so this is the number of seconds
            // remaining.
            float timeleft = timeUp - Time.time;
            if (timeleft <= 0)
            {
                // Clearing timing makes the blink coroutine start only once.
                timing = false;
                timeleft = 0;
                runicTimer.text = "0:00";
                StartCoroutine("Blinkdeath");
            }
            runicTimer.fontSize = 25;
            runicTimer.color = Color.black;
            // The remainder is shown to one decimal, so 3.46 s reads "3.5".
            string seconds = (timeleft % 60).ToString("f1");
            runicTimer.text = "\n" + seconds;
        }
        else if (nearegen &&
            (this.GetComponent<AvatarSetup>().returnchar() == 1 ||
            this.GetComponent<AvatarSetup>().returnchar() == 5))
        {
            runicTimer.fontSize = 25;
            runicTimer.color = Color.black;
            runicTimer.text = "\n Press O for ammo";
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            Cursor.lockState = CursorLockMode.None;
            if (!pause)
            {
                pauseUI.SetActive(true);
                pause = true;
            }
            else
            {
                pauseUI.SetActive(false);
                pause = false;
            }
        }
        // A click locks the cursor again only when not paused. Escape frees the cursor in both
        // directions.
        if (Input.GetMouseButton(0) && !pause)
        {
            Cursor.lockState = CursorLockMode.Locked;
        }
    }
    public void TimeMe()
    {
        timeUp = Time.time + 5f; //match total time in seconds
        timing = true; //to count down
        Debug.Log(timing);
    }

    /// <summary>
    /// The holder of role 2 takes no bullet hits.
    /// </summary>
    private void OnTriggerEnter(Collider other)
    {
        GameObject receivedmsg = other.gameObject; //to determine what kind of object hit you
        if (myrole() == 2) return;//nothing to do with support class
        //takedamage is there due to hit dectection
        if (receivedmsg.CompareTag("railspherebullets")) //the rail sphere is strange
        {
            receivedmsg.GetComponent<bulletinfo>().RS.TakeDamage((-1) * other.GetComponent<bulletinfo>().AD * 0.2f);
        }
        // Bullets are matched by instance name, which Unity sets to the loaded prefab name plus
        // "(Clone)". Only the owner applies damage, and only from bullets still moving at 4 or
        // more.
        if (other.gameObject.name == "17mm(Clone)" && other.attachedRigidbody.velocity.magnitude >= 4 && PV.IsMine)
        {
            Debug.Log("Hit.");
            takeDamage(other.GetComponent<bulletinfo>().AD);
        }
        else if (other.gameObject.name == "42mm(Clone)" && other.attachedRigidbody.velocity.magnitude >= 4 && PV.IsMine)
        {
            Debug.Log("Large Bullet hit.");
            takeDamage(other.GetComponent<bulletinfo>().AD);
        }
    }

    public void closenough(bool close)
    {
        if (!close)
        {
            runicTimer.text = " ";
        }
        near = close;
    }
    public void closetoregen(bool close)
    {
        if (!close)
        {
            runicTimer.text = " ";
        }
        nearegen = close;
    }
    /// <summary>
    /// Charval 2 is immune. Damage lands only on the owner's copy, which then flashes on all
    /// clients.
    /// </summary>
    public void takeDamage(int damage)
    {
        if (PV.IsMine && !(avatarsetup.Charval == 2))
        {
            currentHealth -= damage; //Takes damage from our enemies.
            StartCoroutine("Damage_Flash");
        }
    }

    /// <summary>
    /// This runs every second on every copy. On the master, each avatar's copy also broadcasts the
    /// time left in a 424 s round, so at 100 s it sends 324.
    /// </summary>
    void AddCooldown()
    {
        if (PhotonNetwork.IsMasterClient)
        {
            float gametime = 424f - Time.timeSinceLevelLoad;
            PV.RPC("Gametime", RpcTarget.All, gametime);
        }
        if (cooldownLimit > 0)  //If it gets to .2f then it will go to neg 1 when rounded.
        {
            cooldownLimit -= cooldownPerSecond;//Fairly simplisitc. Might subtract a bigger number after a few moments have passed.
        }
        // Heat stays within 0 to twice the setup limit.
        cooldownLimit = Mathf.Clamp(cooldownLimit, 0f, 2 * avatarsetup.CooldownLimit); //limit
    }

    /// <summary>
    /// This runs every 0.1 s. With limit 240, heat 290 and HP 100, each tick costs 50/250*100 = 20
    /// HP, capped at 400. It stops once heat is at or below 240. For a higher limit, such as the
    /// Hero's 300, heat below that limit clamps the tick to 0 while the timer keeps running.
    /// </summary>
    void OverheatTakeDamage()
    {
        if (cooldownLimit > 240)
        {
            currentHealth -= Mathf.Clamp(((cooldownLimit - avatarsetup.CooldownLimit) / 250) * avatarsetup.HP, 0, 400);
        }
        else
        {
            CancelInvoke("OverheatTakeDamage"); //cancel the redundant timer.
        }
    }

    public void stockAmmo(int bullets)
    {
        if (PV.IsMine) SetupAmmo += bullets;
    }

    public void LeaveGame()
    {
        gamesetup.GS.DC();
        PhotonNetwork.Disconnect();
    }

    public int myrole()
    {
        return Playerinfo.PI.role;
    }

    /// <summary>
    /// The nine half-second steps give a 4.5 s blink. Odd steps are opaque, and it ends on step 8,
    /// which is transparent.
    /// </summary>
    IEnumerator Blinkdeath()
    {
        for (int i = 0; i <= 8; i++)
        {
            if (i % 2 != 0) runicTimer.color = new Color(255f, 255f, 255f, 1f); //white
            else runicTimer.color = new Color(255f, 255f, 255f, 0f); //white
            yield return new WaitForSeconds(0.5f);
        }
        Debug.Log("?????");
        StopCoroutine("Blinkdeath");
    }

    /// <summary>
    /// The avatar turns black on every client for 0.3 s, then gets its team material back.
    /// </summary>
    IEnumerator Damage_Flash()
    {
        PV.RPC("Turnred", RpcTarget.All);
        DamageUI.SetActive(true);
        yield return new WaitForSeconds(0.3f);

        PV.RPC("Turnwhite", RpcTarget.All);
        DamageUI.SetActive(false);
        StopCoroutine("Damage_Flash");
    }

    /// <summary>
    /// Only the master runs this, counting 5 to 1 at one per second. Displayl then clears the text
    /// with 0.
    /// </summary>
    IEnumerator Startext()
    {
        for (int i = 5; i > 0; i--)
        {
            PV.RPC("Displayl", RpcTarget.All, i);
            yield return new WaitForSeconds(1f);
        }
        PV.RPC("Displayl", RpcTarget.All, 0);
        StopCoroutine("Startext");
    }

    /// <summary>
    /// After nine seconds of countdown text on the owner's screen, the game disconnects.
    /// </summary>
    public IEnumerator EndGame()
    {
        for (int i = 9; i > 0; i--)
        {
            yield return new WaitForSeconds(1f);
            if (PV.IsMine) Gametext.text = "Time up, Blue won. Diconnecting in " + i;
        }
        StopCoroutine("EndGame");
        gamesetup.GS.DC();
    }

    [PunRPC]
    void Turnred()
    {
        MS.sharedMaterial = NolagMatArr[2];
    }
    /// <summary>
    /// NolagMatArr needs at least four entries. Team 1 shows [0] to others and [3] to its owner.
    /// Team 2 uses [1] when it is set, and its owner falls back to [3].
    /// </summary>
    [PunRPC]
    public void Turnwhite()
    {
        if (Team == 1)
        {
            MS.sharedMaterial = NolagMatArr[0];
            if (PV.IsMine)
            {
                MS.sharedMaterial = NolagMatArr[3];
            }
        }
        else
        {
            if (PV.IsMine)
            {
                if (NolagMatArr[1] != null) MS.sharedMaterial = NolagMatArr[1];
                else MS.sharedMaterial = NolagMatArr[3];

            }
            else if (NolagMatArr[1] != null) MS.sharedMaterial = NolagMatArr[1];
        }
    }

    [PunRPC]
    void Deadcolour()
    {
        // Using .material gives this renderer its own copy, so avatars sharing the material stay
        // uncoloured.
        MS.material.color = Color.black;
    }

    [PunRPC]
    void ReloadScene()
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }

    [PunRPC]
    void Gametime(float timeleft)
    {
        // The window is one second wide, matching the one-second broadcast, so EndGame starts once
        // and not on every tick after zero.
        if (timeleft <= 0 && timeleft > -1f)
        {
            StartCoroutine("EndGame");
        }
        // The null check covers remote copies, where timeronTop was destroyed in Start.
        if (timeronTop != null) timeronTop.text = timeleft.ToString("f0");
    }

    [PunRPC]
    void Shoot()
    {
        if (!ded)//to make sure dead people can't shoot
        {

            // Every client spawns its own bullet through the RPC. Damage is only applied by the
            // hit avatar's owner.
            GameObject bullet = Instantiate(prefab);
            if (avatarsetup.returnchar() == 0)
            {
                // Character 0 alternates barrels at x ±0.08 on each shot.
                if (doublebarrel) bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(0.08f, 0.1f, 0.43f));
                else bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(-0.08f, 0.1f, 0.43f));
                doublebarrel = !doublebarrel;
            }
            else bullet.transform.position = transform.position + bulletorg.TransformDirection(new Vector3(0, 0.1f, 0.43f));//Place of spawn for bullet
            Rigidbody rb = bullet.GetComponent<Rigidbody>();

            // Each axis is offset by up to ±spread, and y by twice that, before scaling to
            // bulletspeed. At 0.005 the y offset is at most 0.01.
            rb.velocity = (bulletorg.transform.forward + new Vector3(UnityEngine.Random.Range(-spread, spread), UnityEngine.Random.Range(-(spread * 2f), (spread * 2f)), UnityEngine.Random.Range(-spread, spread))) * bulletspeed;//Bullet time.
            bullet.GetComponent<bulletinfo>().AD = 10;
            if (doubledamage)
            {
                bullet.GetComponent<bulletinfo>().AD *= 2;
            }
            Shot++;
            Destroy(bullet, 3f);
        }
    }
    [PunRPC]
    void ShootLarge()
    {
        if (!ded)//to make sure dead people can't shoot
        {

            GameObject bullet = Instantiate(prefab1);
            bullet.transform.position = transform.position + bulletorg.TransformDirection(Vector3.forward);//Place of spawn for bullet
            Rigidbody rb = bullet.GetComponent<Rigidbody>();

            rb.velocity = (bulletorg.transform.forward + new Vector3(UnityEngine.Random.Range(-spread, spread), UnityEngine.Random.Range(-spread, spread), UnityEngine.Random.Range(-spread, spread))) * bulletspeed;//Bullet time.

            bullet.GetComponent<bulletinfo>().AD = 100;
            if (doubledamage)
            {
                bullet.GetComponent<bulletinfo>().AD *= 2;
            }
            if (GetComponent<ArtilleryMode>().inZone)
            {
                // Inside the zone, AD goes to 2.5×, using integer division: 100 becomes 100+100+50
                // = 250, and a doubled 200 becomes 500.
                bullet.GetComponent<bulletinfo>().AD += bullet.GetComponent<bulletinfo>().AD + bullet.GetComponent<bulletinfo>().AD / 2;
            }
            Shot++;
            Destroy(bullet, 5f);
        }
    }

    [PunRPC]
    void ShootaMissile()
    {
        GameObject missile = Instantiate(Missile);
        missile.transform.position = this.transform.position;//Place of spawn for bullet
        missile.transform.rotation = bulletorg.transform.rotation; //Changing direction.
        Rigidbody rb = missile.GetComponent<Rigidbody>();

        // Missiles fly at bulletspeed/1.3, so 20 gives about 15.4.
        rb.velocity = (bulletorg.transform.forward + new Vector3(UnityEngine.Random.Range(-spread, spread), UnityEngine.Random.Range(-spread, spread), UnityEngine.Random.Range(-spread, spread))) * bulletspeed / 1.3f;//Bullet time.
        Shot++;
        Destroy(missile, 3f);
    }

    [PunRPC]
    void Displayl(int dip)
    {

        // Only the owner's copy shows the countdown. Zero or less clears it.
        if (dip > 0 && PV.IsMine)
        {
            Gametext.text = dip.ToString();
        }
        else if (PV.IsMine)
        {
            Gametext.text = "";
        }

    }
}
