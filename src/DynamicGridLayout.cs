/*
 * Sizes grid cells once on Start so that row by col cells exactly fill the rect after padding and
 * spacing are removed.
 */
using UnityEngine;
using UnityEngine.UI;

public class DynamicGridLayout : MonoBehaviour
{
    public int row = 2; //横的块数
    public int col = 2; //竖的块数
    void Start()
    {
        GridLayoutGroup gridLayout = GetComponent<GridLayoutGroup>();
        RectTransform rect_transform = GetComponent<RectTransform>();

        // Example: width 400, padding 10 each side, spacing 20, row 2: (400 - 20 - 20) / 2 = 180.
        float width = (rect_transform.rect.width - (gridLayout.padding.left + gridLayout.padding.right) - (row - 1) * gridLayout.spacing.x) / row; //计算方块宽度
        float height = (rect_transform.rect.height - (gridLayout.padding.top + gridLayout.padding.bottom) - (col - 1) * gridLayout.spacing.y) / col; //计算方块高度
        gridLayout.cellSize = new Vector2(width, height); //将计算得到的宽度和高度赋值给方块的大小
    }
}
