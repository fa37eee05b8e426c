/*
 * Destroys its own GameObject as soon as the component is disabled or OnDestroyLoadingOsf is
 * invoked; enabling does nothing.
 */
using UnityEngine;

public class LoadingOsf : MonoBehaviour
{
	
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    void OnEnable()
    {
    }

    void OnDisable()                       //Destroy a gameObject
    {
       Destroy(this.gameObject);
    }

    void OnDestroyLoadingOsf()             //Destroy
    {
        Destroy(this.gameObject);
    }
}
