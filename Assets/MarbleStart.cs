/*
 * Unity component with an isActive flag, default true, and empty overridable Start, Update and
 * Main methods.
 */
using UnityEngine;

[System.Serializable]
public class MarbleStart : MonoBehaviour
{
    public bool isActive = true;
    virtual public void Start()
    {
    }
    virtual public void Update()
    {
    }
    virtual public void Main()
    {
    }
}
