using UnityEngine;

public class MenuUfo : MonoBehaviour
{

    // Use this for initialization
    public void Awake () 
    {

    }

    // Use this for initialization
    public void Start () 
    {
    }

    public void OnEnable()
    {
    }

    public void OnDisable()
    {
    }

    // Update is called once per frame
    public void Update () 
    {
    }
}
