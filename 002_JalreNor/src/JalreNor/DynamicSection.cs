/*
 * Holds an Inspector-set placeholder name and a Name assigned at runtime.
 */
using UnityEngine;

namespace JalreNor
{
    public class DynamicSection : MonoBehaviour
    {
        public string placeholderName;

        public string Name { get; set; }
    }
}
