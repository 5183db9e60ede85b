/*
 * Empty component registered under Utilities/HUDFPS in the Add Component menu.
 */
using UnityEngine;

[AddComponentMenu("Utilities/HUDFPS")]

public class HUDFPS : MonoBehaviour {

}
