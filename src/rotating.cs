/*
 * Spins this object about its Z axis at a touch-controlled speed and bobs it vertically between y
 * of -5 and 2. A touch on the right half of the screen raises the speed, and a touch on the left
 * half lowers it 2.7 times as fast. When a ray toward rayball hits something on the floor mask
 * within raylong, rayball is reparented here and the previous object is hidden. While that hit
 * lasts, the object drifts along x by push and a line is drawn to rayball.
 */
using UnityEngine;

public class rotating : MonoBehaviour
{
    public GameObject rayball;

    public GameObject previous;

    private LineRenderer line;

    private int direction = 1;

    private RaycastHit hit;

    public LayerMask floorMask;

    private AudioSource source;

    private bool played;

    public float raylong;

    private float speed;

    public float push;

    private Vector3 movement;

    public float updownspeed;

    private void Start()
    {
        this.line = base.GetComponent<LineRenderer>();
        this.source = base.GetComponent<AudioSource>();
        this.speed = 0.1f;
    }

    private void FixedUpdate()
    {
    }

    private void Update()
    {
        // The clamp runs before this frame's touch change, so the value used below can briefly
        // leave the range, for example 0.4 plus 0.02 gives 0.42.
        this.speed = Mathf.Clamp(this.speed, 0.13f, 0.4f);
        if (Input.touchCount > 0 && Input.GetTouch(0).position.x > Screen.width / 2)
        {
            this.speed += Time.deltaTime;
        }
        if (Input.touchCount > 0)
        {
            Touch touch = Input.GetTouch(0);
            if (touch.position.x < Screen.width / 2)
            {
                this.speed -= Time.deltaTime * 2.7f;
            }
        }
        // The turn is applied per frame and not scaled by deltaTime, so the minimum speed of 0.13
        // turns the object 1.3 degrees each frame.
        base.transform.Rotate(0f, 0f, this.speed * 10f);
        if (Physics.Raycast(base.transform.position, this.rayball.transform.position - base.transform.position, out this.hit, this.raylong, this.floorMask))
        {
            this.rayball.transform.parent = base.gameObject.transform;
            this.previous.SetActive(false);
            base.transform.position = base.transform.position + new Vector3(this.push * Time.deltaTime, 0f, 0f);
            if (this.rayball.activeSelf)
            {
                this.line.SetPosition(0, base.transform.position);
                this.line.SetPosition(1, this.rayball.transform.position);
            }
            // The latch sound plays only once.
            if (!this.played)
            {
                this.source.Play();
                this.played = true;
            }
        }
        // The direction flips only once a bound is passed, so the object can go past -5 or 2 by
        // one frame's step before it turns.
        if (base.transform.position.y < -5f)
        {
            this.direction = 1;
        }
        if (base.transform.position.y > 2f)
        {
            this.direction = -1;
        }
        this.movement = Vector3.up * this.direction * this.updownspeed * Time.deltaTime;
        base.transform.position = base.transform.position + this.movement;
    }
}
