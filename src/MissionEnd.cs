/*
 * Only holds the end screen's four labels and three stars for other code to fill.
 */
using UnityEngine;

public class MissionEnd : MonoBehaviour
{
	public UILabel titleLabel, killedLabel, objectsLabel, scoreLabel;
	public GameObject leftStar, middleStar, rightStar;
}
