/*
 * Component with two private object references and empty Start and Update methods.
 */
using UnityEngine;

public class MegaThrowerControl : MonoBehaviour
{
    private GameObject arrow;
    private GameObject bullet;

    private void Start()
    {

    }
    private void Update()
    {

    }
}
