/*
 * Moves a block down its cell under gravity each time UpdateBlock is called. While the block is
 * above its cell's origin it keeps falling; at the origin it is either handed on by the cell or
 * stopped and marked stable.
 */
using UnityEngine;

public class JPMBlock : MonoBehaviour 
{
    Transform tf;
    JPMCell cell;

    public JPMCell Cell
    {
        get { return cell; }
        set { cell = value; }
    }

    public JPM_BLOCK_STATE State { get; private set; }

    public float speed = 0;

	// Use this for initialization
	void Awake () 
    {
        tf = transform;
	}
	
	public void UpdateBlock () 
    {
        // Speed changes by Gravity × deltaTime on every call, so with a positive Gravity the fall
        // speeds up each frame.
        speed += Time.deltaTime * -JPMCFG.Gravity;

        Vector3 p = tf.localPosition;
        p.y += speed * Time.deltaTime;
        // A y above 0 means the block is still above its cell's origin and has not landed.
        if (p.y > 0)
        {
            tf.localPosition = p;
            State = JPM_BLOCK_STATE.DROPPING;
        }
        else if (Cell.CanDrop())
        {
            tf.localPosition = p;
            Cell.Drop();
        }
        else
        {
            // Resetting speed here means the next fall starts from rest instead of keeping the
            // stored downward speed.
            speed = 0;
            p.y = 0;
            tf.localPosition = p;
            State = JPM_BLOCK_STATE.STABLE;
        }
	}
}
