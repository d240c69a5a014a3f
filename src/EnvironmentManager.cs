/*
 * Holds one static night flag shared program-wide, starting true.
 */
using UnityEngine;

public class EnvironmentManager : MonoBehaviour
{
    public static bool _Night = true;								
}
