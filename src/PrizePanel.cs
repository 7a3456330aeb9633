/*
 * A MonoBehaviour that adds no members.
 */
using UnityEngine;

public class PrizePanel : MonoBehaviour {
}
