/*
 * Destroys its own GameObject whenever the component is disabled, or when DestroyOsf is called.
 */
using UnityEngine;

public class DestroyScript : MonoBehaviour
{
    // Use this for initialization
    void Start()
    {
    }
    // Update is called once per frame
    void Update()
    {
    }

    void OnDisable()
    {
        Destroy(this.gameObject);
    }
        			//Destructor de elementos
    void DestroyOsf() 
    {
        Destroy(this.gameObject);
    }
}
