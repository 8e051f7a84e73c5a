/*
 * Lays out the active children of content side by side, Screen.width apart, and shows one page at
 * a time by moving content to minus the page index times that width. During a drag, content
 * follows the pointer offset; on release it goes one page in the drag's direction. OnPageChanged
 * reports each new index, including the 0 that Init sets.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Horizontal pager: the pages are the active children of content, one screen wide each. A drag turns
/// one page left or right.
/// </summary>
public class PageView : MonoBehaviour, IDragHandler, IEndDragHandler
{
    public Transform content;
    public Action<int> OnPageChanged;

    private List<Transform> pageList = new List<Transform>();
    private int curPage = 0;

    public void Init() {
        pageList.Clear();
        for (int i = 0; i < content.childCount; i++) {
            Transform page = content.GetChild(i);
            if (page.gameObject.activeSelf) {
                page.localPosition = new Vector3(pageList.Count * Screen.width, page.localPosition.y, page.localPosition.z);
                pageList.Add(page);
            }
        }
        pageTo(0);
    }

    public void pageTo(int index) {
        curPage = index;
        content.localPosition = new Vector3(-index * Screen.width, content.localPosition.y, content.localPosition.z);
        if (OnPageChanged != null) {
            OnPageChanged(index);
        }
    }

    public void OnDrag(PointerEventData eventData) {
        float offset = eventData.position.x - eventData.pressPosition.x;
        content.localPosition = new Vector3(-curPage * Screen.width + offset, content.localPosition.y, content.localPosition.z);
    }

    public void OnEndDrag(PointerEventData eventData) {
        int index = eventData.position.x < eventData.pressPosition.x ? curPage + 1 : curPage - 1;
        // On the last of four pages (index 3), a left drag gives 4, which the clamp brings back to
        // 3.
        pageTo(Mathf.Clamp(index, 0, pageList.Count - 1));
    }
}
