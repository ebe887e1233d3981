using UnityEngine;

/// <summary>
/// Shows only the child of the given index, e.g. one icon of a set of styles.
/// </summary>
public class DisplayChildSwitchTool : MonoBehaviour
{
    public void Display(int index)
    {
        for (int i = 0; i < transform.childCount; i++)
        {
            transform.GetChild(i).gameObject.SetActive(i == index);
        }
    }
}
