/*
 * Unity component exposing an inspector-assigned array of Text elements.
 */
using UnityEngine;
using UnityEngine.UI;

public class LPColor : MonoBehaviour
{
    public Text[] texts;
}
