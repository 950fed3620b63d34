// Stand-in for the minimap plug-in: keeps the target it follows and draws nothing.
using UnityEngine;

public class bl_MiniMap : MonoBehaviour
{
    public GameObject m_Target;
}
