/*
 * Lists the kinds of explosion that other gameplay code can switch on.
 */
using UnityEngine;

public enum ExplodeType{
	Normal, Rotated, PlayerHit
}
