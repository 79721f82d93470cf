// Stand-in for the analytics service: the game only holds it in a field.
using UnityEngine;

public class Analytics : MonoBehaviour { }
