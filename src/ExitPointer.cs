/*
 * Drives an on-screen arrow that points toward the level exit. The arrow starts invisible and
 * fades in once the room's completion flag is set. That flag is ItemRemover.roomDone in item rooms
 * and LevelEndChecker.levelDone in normal rooms. Each frame the arrow is rotated toward the
 * target's world position and placed at the target's screen position, clamped 50 pixels inside the
 * screen edges, with a small periodic offset. In boss fights the object deactivates itself in
 * Awake.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExitPointer : MonoBehaviour
{
    public bool BossFight;
    public float scale = 2500;
    public float speed = 2;
    Vector3 targetPos;
    RectTransform rt;
    Image i;
    ItemRemover ir;
    LevelEndChecker lec;

    public bool itemRoom = false;
    public bool tutorialRoom = false;

    void Awake()
    {
        if(!BossFight)
        {
            // This default target stays in use only for tutorial rooms, since both other branches
            // overwrite it.
            targetPos = new Vector3(-4, 7.5f);
            rt = GetComponent<RectTransform>();
            i = GetComponent<Image>();
            if (tutorialRoom == false)
            {
                if(itemRoom == true)
                {
                    // Alpha starts at zero so Update can fade the arrow in once the item room is
                    // finished.
                    i.color = new(i.color.r, i.color.g, i.color.b, 0);
                    ir = GameObject.Find("ItemRemover").GetComponent<ItemRemover>();
                    targetPos = GameObject.Find("ItemExitDoor").GetComponent<Transform>().position;
                }
                else
                {
                    i.color = new(i.color.r, i.color.g, i.color.b, 0);
                    lec = GameObject.Find("Enemies").GetComponent<LevelEndChecker>();
                    targetPos = GameObject.Find("ExitDoor").GetComponent<Transform>().position;
                }
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if(!BossFight)
        {
            if (tutorialRoom == false)
            {
                if (itemRoom == true)
                {
                    if (ir.roomDone)
                    {
                        if (i.color.a < 1)
                        {
                            // Alpha rises by deltaTime each frame, so it reaches full opacity in
                            // roughly one second.
                            i.color += new Color(0, 0, 0, Time.deltaTime);
                        }
                    }
                }
                else
                {
                    if (lec.levelDone)
                    {
                        if (i.color.a < 1)
                        {
                            i.color += new Color(0, 0, 0, Time.deltaTime);
                        }
                    }
                }
            }
            // The RectTransform position is in screen space, so it is converted to world space
            // before being compared with the world-space target.
            Vector3 pointerPos = Camera.main.ScreenToWorldPoint(rt.transform.position);
            pointerPos.z = 0;
            Vector3 diff = targetPos - pointerPos;
            Vector3 dir = diff.normalized;
            float ang = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;
            // A target straight above gives 90 degrees, and subtracting 90 yields a rotation of 0.
            // This means the sprite's up direction is what faces the target.
            if (ang < 0f) ang += 360f;
            rt.localEulerAngles = new Vector3(0, 0, ang - 90);

            Vector3 screenPos = Camera.main.WorldToScreenPoint(targetPos);
            bool isOnScreen = screenPos.x > 0f && screenPos.x < Screen.width && screenPos.y > 0f && screenPos.y < Screen.height;


            // Start from the target's screen position and pull each off-screen axis back to 50
            // pixels inside the edge.
            Vector3 newPos = screenPos;
            if (newPos.x <= 0)
            {
                newPos.x = 50;

            }
            if (newPos.x >= Screen.width)
            {
                newPos.x = Screen.width - 50;
            }
            if (newPos.y <= 0)
            {
                newPos.y = 50;
            }
            if (newPos.y >= Screen.height)
            {
                newPos.y = Screen.height - 50;
            }
            // This also runs when y was not clamped, so an on-screen target gets the arrow 50
            // pixels below it.
            if(newPos.y == screenPos.y)
            {
                newPos.y -= 50;
            }
            // The subtracted term is the screen-space gap between transform.up and transform.up
            // scaled by abs(sin(time*speed))/scale. It changes periodically over time, so the
            // arrow bobs around the clamped position.
            rt.position = newPos - (Camera.main.WorldToScreenPoint(transform.up) - Camera.main.WorldToScreenPoint(transform.up * Mathf.Abs(Mathf.Sin(Time.time * speed) / scale)));
        }
    }
}
