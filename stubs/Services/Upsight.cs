// Stands in for the Upsight plugin's ad manager: a type only.
using UnityEngine;

public class UpsightAdmanager : MonoBehaviour { }
