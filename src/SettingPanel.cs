/*
 * An empty component class, with nothing beyond MonoBehaviour.
 */
using UnityEngine;

public class SettingPanel : MonoBehaviour {
}
