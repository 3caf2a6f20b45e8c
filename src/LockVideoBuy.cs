/*
 * Moves a grid vertically by the highest car level, using the row height and spacing that Start
 * reads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class LockVideoBuy : MonoBehaviour {

    public static LockVideoBuy Instance;

    private void Awake()
    {
        Instance = this;
    }

    float cellHeight;
    float spacing;

    private void Start()
    {
        cellHeight = transform.GetComponent<GridLayoutGroup>().cellSize.y;
        spacing = transform.GetComponent<GridLayoutGroup>().spacing.y;

    }

    public void Lock()
    {
        if(GameData.Instance.CarMaxLv >=15)
        {
            // For level 15, a cell of 100 and spacing of 10, y = (15 - 9) * 110 = 660, and z
            // becomes 0.
            transform.localPosition = new Vector3(transform.localPosition.x,( GameData.Instance.CarMaxLv-7-2)* (cellHeight+spacing));
        }
    }
}
