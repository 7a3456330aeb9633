/*
 * Holds nothing of its own; MonoBehaviour supplies all its members.
 */
using UnityEngine;

public class EveryPlayPanel : MonoBehaviour {
}
