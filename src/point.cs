/*
 * Holds the number of points a scoring object is worth.
 */
using UnityEngine;

public class point : MonoBehaviour
{
	public int score = 10;
}
