/*
 * Puts this object's children in name order by setting each child's sibling index to its place in
 * the sorted list; nothing in this class calls the method.
 */
using UnityEngine;
using System.Collections.Generic;

public class SortChildren : MonoBehaviour
{
    private void SortChildrenAlphabetically()
    {
        List<Transform> children = new List<Transform>();
        for (int i = 0; i < transform.childCount; i++)
        {
            children.Add(transform.GetChild(i));
        }

        // string.CompareTo uses the current culture and is not numeric, so "Block10" comes before
        // "Block2".
        children.Sort((t1, t2) => t1.name.CompareTo(t2.name));

        for (int i = 0; i < children.Count; i++)
        {
            children[i].SetSiblingIndex(i);
        }
    }
}
