using UnityEngine;

public class CameraFollow : MonoBehaviour

{
    private float speed;

    // Use this for initialization
    void Start()
    {
      
    }

    // Update is called once per frame
    void Update()
    {

        // Clamping before the key checks keeps the speed within 0 to 1.7; increments added this
        // frame only take effect after next frame's clamp.
        speed = Mathf.Clamp(speed, 0, 1.7f);

        //right.
        if (Input.GetKey(KeyCode.RightArrow))
        {
            speed += Time.deltaTime;
        }
        if (Input.GetKeyUp(KeyCode.RightArrow))
        {
            speed = 0.3f;
        }
        //left.
        if (Input.GetKeyDown(KeyCode.LeftArrow))
        {
            speed = 0.04f;
        }
        


        // Moves right by speed*0.7 units per frame, so at the 1.7 cap that is 1.19 units each
        // frame.
        transform.Translate(speed*0.7f, 0, 0);
    }
}

public class camera : MonoBehaviour
{
    public Transform player;
    private Vector3 offset;
    public float transition;

    void Start()
    {
        // Offset is captured once at start, so the initial camera placement sets the follow
        // distance.
        offset = transform.position - player.position;
    }

    void Update()
    {
        transform.position = Vector3.Lerp(transform.position, player.position + offset, transition);
        // Height is pinned to 1 regardless of the player's vertical position.
        transform.position = new Vector3(transform.position.x, 1f, transform.position.z);
    }
}
