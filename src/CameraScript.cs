using UnityEngine;

public class CameraScript : MonoBehaviour {
    public GameObject P1;
    public GameObject P2;
    public GameObject Fons1;
    public GameObject Fons2;
    public Camera myCam;
    public float distance;
    public float distanceCap;
    public SoundManager sManager;
    
    public float bottomExcededFactor = 2.5f;
    // Use this for initialization
    void Start()
    {
        sManager = GameObject.Find("AudioManager").GetComponent<SoundManager>();
        sManager.Sounds[7].Play(sManager.aSource);
    }

    // Update is called once per frame
	void Update () {
        //Calculates the parallax effects resulting of the BG layer movement.
        Fons1.transform.position = new Vector3(myCam.transform.position.x / 6.0f, myCam.transform.position.y / 10.0f, 0);
        // Dividing by 6 and by 2 makes the far layer trail the camera more than the near one;
        // camera x = 12 puts them at 2 and 6.
        Fons2.transform.position = new Vector3(myCam.transform.position.x / 2.0f, myCam.transform.position.y / 10.0f, -1f);
        CameraForTwoPlayers(myCam, P1.transform, P2.transform);
    }
    //This is the real camera script, the one that is working.
    public void CameraForTwoPlayers(Camera cam, Transform t1, Transform t2)
    {
        float zoomFactor = 1.5f;
        float followTimeDelta = 0.8f;

        Vector3 midpoint = (t1.position + t2.position) / 2f;

        // Half the distance between the players; players 20 apart give 10.
        distance = (t1.position - t2.position).magnitude / 2f;

        Vector3 cameraDestination = midpoint - cam.transform.forward * distance * zoomFactor;
        //If the camera is orthographic
        if (cam.orthographic)
        {
            // Orthographic size stays between 5 and distanceCap, so close players never zoom in
            // past 5.
            cam.orthographicSize = Mathf.Clamp(distance, 5, distanceCap);
        }

        // Z is clamped between -15 and 0 so the camera never goes behind the scene.
        Vector3 result = new Vector3(cameraDestination.x, cameraDestination.y, Mathf.Clamp(cameraDestination.z, -15, 0));

       
        float orthographicSize = cam.orthographicSize;
        // With t = 0.8, each frame covers 80% of the remaining gap, so the follow speed depends on
        // frame rate.
        cam.transform.position = Vector3.Lerp(cam.transform.position, result, followTimeDelta);

        Debug.Log( "camY: " + myCam.transform.position.y + "disB: " + orthographicSize + " result: "+ (myCam.transform.position.y - orthographicSize)) ;
        // Stops the bottom of the view going too low: once y minus the orthographic size drops
        // under -2.5, y is reset to size minus bottomExcededFactor; size 5 with factor 2.5 gives 2.5.
        if (myCam.transform.position.y - orthographicSize < -2.5f)
        {
            Debug.Log("CLAMPp");
            myCam.transform.position = new Vector3(myCam.transform.position.x,  orthographicSize - bottomExcededFactor, myCam.transform.position.z);
        }

        // Snaps once within 0.05 so the camera comes to rest on the target rather than creeping
        // toward it.
        if ((cameraDestination - cam.transform.position).magnitude <= 0.05f)
            cam.transform.position = cameraDestination;
    }






    //Fake camera script that is not working and I lean not to touch LOL.
    void ShakeCamera(float time, float intesity)
    {
        float timer = 0;
        myCam.transform.position = new Vector3(0, 0, 0);

        timer += Time.deltaTime;
        if(timer >= time)
        {

        }
    }
}
