// Stand-in for the minimap asset's item: nothing is drawn; taking it off the minimap destroys it.
using UnityEngine;

public class bl_MiniMapItem : MonoBehaviour
{
    public void DestroyItem(bool destroy)
    {
        Destroy(this);
    }
}
