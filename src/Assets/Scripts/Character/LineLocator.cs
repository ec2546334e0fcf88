using UnityEngine;

// On a speech bubble: the child that holds its Text.
public class LineLocator : MonoBehaviour
{
    public GameObject Text;
}
