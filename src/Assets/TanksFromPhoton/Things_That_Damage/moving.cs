/*
 * Moves a Rigidbody relative to a camera. WASD pushes along the camera's right and forward axes,
 * scaled by muti and frame time. P turns the body 180 degrees around Y, and Escape toggles the
 * pause UI and frees the cursor.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Photon.Pun;

public class moving : MonoBehaviour
{
   public Rigidbody rb;
   public float muti;
   public Camera Camdirect;
   public bool pause;
   public GameObject pauseUI;

   void Update()
   {
       if(Input.GetKeyDown(KeyCode.P)){
           rb.rotation = rb.rotation * Quaternion.Euler(0,180,0);
           
       }

       if (Input.GetKey("a"))
       {
           rb.AddForce(-Camdirect.transform.right*muti*Time.deltaTime);

       }
       if (Input.GetKey("d"))
       {
           rb.AddForce(Camdirect.transform.right*muti*Time.deltaTime);

       }
       if (Input.GetKey("w"))
       {
           rb.AddForce(Camdirect.transform.forward*muti*Time.deltaTime);
       }
       if (Input.GetKey("s"))
       {
           rb.AddForce(-Camdirect.transform.forward*muti*Time.deltaTime);
       }
       // Unless Space was just pressed, velocity is zeroed every frame, so the body keeps no
       // momentum between frames.
       if(Input.GetKeyDown("space"))
       {
           rb.AddForce(0,100,0);
       }
       else{
           rb.velocity = Vector3.zero;
       }
       if(Input.GetKeyDown(KeyCode.Escape))
       {
           Cursor.lockState = CursorLockMode.None;
           if(pause == false){
           pauseUI.SetActive(true);
           pause = true;
           }
           else{
               pauseUI.SetActive(false);
               pause = false;
           }
       }
   }

   
   

}
