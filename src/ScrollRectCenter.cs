using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Car list of the change-car panel: one item per level up to the top level, laid out in a row;
/// at the end of a drag the list snaps to the car nearest its centre, whose level is ChoseCarLv.
/// </summary>
public class ScrollRectCenter : MonoBehaviour, IEndDragHandler
{
    public static ScrollRectCenter Instance;
    public RectTransform content;
    public GameObject item;
    public float itemWidth = 300;
    public int ChoseCarLv = 1;

    private void Awake()
    {
        Instance = this;
    }

    public void Refresh()
    {
        for (int i = 0; i < content.childCount; i++)
        {
            Destroy(content.GetChild(i).gameObject);
        }
        for (int lv = 1; lv <= GameData.Instance.CarMaxLv; lv++)
        {
            GameObject go = Instantiate(item, content);
            go.transform.localPosition = new Vector3((lv - 1) * itemWidth, 0, 0);
            go.GetComponent<Image>().sprite = Resources.Load<Sprite>("UI/" + lv);
            go.transform.GetChild(0).GetComponent<Text>().text = "Lv." + lv;
        }
        ChoseCarLv = Mathf.Clamp(PlayerPrefs.GetInt("ChoseCarLv"), 1, GameData.Instance.CarMaxLv);
        Center();
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        ChoseCarLv = Mathf.Clamp(Mathf.RoundToInt(-content.anchoredPosition.x / itemWidth) + 1, 1, GameData.Instance.CarMaxLv);
        Center();
    }

    private void Center()
    {
        content.anchoredPosition = new Vector2(-(ChoseCarLv - 1) * itemWidth, content.anchoredPosition.y);
    }
}
