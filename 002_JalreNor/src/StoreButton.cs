/*
 * Gives a store button a public onClick method, whose body does nothing.
 */
using UnityEngine;

public class StoreButton : MonoBehaviour {

    public void onClick()
    {
     
    }
}
