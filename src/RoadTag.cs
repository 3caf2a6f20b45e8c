/*
 * Attaches a Direct string to a road object.
 */
using UnityEngine;
/***********
  *类名：地图类
  *功能：方向的设定
**/

public class RoadTag : MonoBehaviour
{
    public string Direct;
}
