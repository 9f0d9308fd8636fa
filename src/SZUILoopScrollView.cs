/*
 * Recycles the children of a UIGrid for an endless list. Awake stores cell size and arrangement,
 * and Start collects the child widgets in child order. Each Update, when exactly one end of that
 * list is visible, moves the item at the other end past the visible one and reorders the list to
 * match.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(UIGrid))]
public class SZUILoopScrollView : MonoBehaviour
{
    /// <summary>
    /// 列表名前缀
    /// </summary>
    public string perfix = string.Empty;
    /// <summary>
    /// x and y are cell width and height, while z is 1 only for horizontal and w only for vertical
    /// grids, so at most one offset axis is nonzero.
    /// </summary>
    private Vector4 posParam;
    private List<UIWidget> itemList = new List<UIWidget>();
    private Transform cachedTransform;

    void Awake()
    {
        cachedTransform = transform;
        
		UIGrid grid = GetComponent<UIGrid>();

        float x = grid.cellWidth;
        float y = grid.cellHeight;

        posParam = new Vector4(x,y,grid.arrangement == UIGrid.Arrangement.Horizontal ? 1:0,grid.arrangement == UIGrid.Arrangement.Vertical ? 1 : 0);
    }
    // Use this for initialization
    void Start()
    {
        for (int i = 0; i < cachedTransform.childCount; ++i)
        {
            Transform child = cachedTransform.GetChild(i);
            UIWidget widget = child.GetComponent<UIWidget>();
            itemList.Add(widget);
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (itemList.Count > 1)
        {
            int fromIndex = -1;
			int toIndex = -1;

			int sign =0;

            bool isFirstItemVisable =itemList[0].isVisible;
            bool isLastItemVisable =itemList[itemList.Count - 1].isVisible;

            // Both ends visible or both hidden means nothing needs moving.
            if (isFirstItemVisable == isLastItemVisable)
            {
                return;
            }
            else if (isFirstItemVisable)
            {
				// Only the first is visible, so the last item goes one cell before the first: left
				// in horizontal grids, or up in vertical ones.
				fromIndex = itemList.Count - 1;
				toIndex = 0;
				sign = -1;
			}
			else if (isLastItemVisable)
			{
				fromIndex = 0;
				toIndex = itemList.Count - 1;
				sign = 1;
			}

			if(fromIndex>-1)
			{
				UIWidget widget = itemList[fromIndex];

				// For example, horizontal with cellWidth 100 and sign -1 gives (-100, 0, 0).
				// Vertical with cellHeight 80 and sign 1 gives (0, -80, 0).
				Vector3 pos = new Vector3(sign * posParam.x * posParam.z,-1 * sign * posParam.y * posParam.w,0);

                widget.cachedTransform.localPosition = itemList[toIndex].cachedTransform.localPosition + pos;

				// Removing and then inserting keeps itemList in display order, and at most one
				// item moves per frame.
				itemList.RemoveAt(fromIndex);
				itemList.Insert(toIndex,widget);
            }
 
        }

    }
}
