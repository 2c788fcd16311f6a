/*
 * Links a collectible to a Block: Init flags the block as holding a pickup, enables the collider
 * and clears any earlier item, while taking it disables the collider and runs Recycle, which
 * clears that flag and returns the item to its pool.
 */
using UnityEngine;

using System.Collections;

public class PickUp_Behaviour : MonoBehaviour {

    public Transform itemParent;

    Block mBlock;
    public GameObject item;

    public virtual void Init(Block b) {
        mBlock = b;
        mBlock.hasPickUp = true;
        itemParent = transform.FindChild("content");
        GetComponent<Collider>().enabled = true;
        RecycleItem();
    }

    public virtual void OnTakePickUp() {
        GetComponent<Collider>().enabled = false;
        Recycle();
    }

    public virtual void Recycle() {
        // The null check covers Recycle running before Init has set a block.
        if (mBlock!=null) {
            mBlock.hasPickUp = false;
        }
        RecycleItem();
    }

    public virtual void RecycleItem() {
        if (item != null) {
            item.transform.parent = null;
            item.GetComponent<PoolItem>().Recycle();
            item = null;
        }
    }

    public virtual IEnumerator LifeBehaviour() {
        yield return null;
    }
}
