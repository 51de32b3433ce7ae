/*
 * Builds a grid of itemCount copies of itemPrefab inside its own RectTransform. Each column gets
 * an equal share of the container's width, and items keep the prefab's aspect ratio. The
 * container's height is set to fit all the rows before the items are placed row by row from the
 * top.
 */
using UnityEngine;

public class ScrollableList : MonoBehaviour
{
    public GameObject itemPrefab;
    public int itemCount = 10;
    public int columnCount = 1;

    void Start()
    {
        RectTransform prefabRectTransform = itemPrefab.GetComponent<RectTransform>();
        RectTransform containerRectTransform = gameObject.GetComponent<RectTransform>();
        
        float width = containerRectTransform.rect.width / columnCount;
        // Scales the prefab to the column width and keeps its proportions: a 200×50 prefab in a
        // 100-wide column gives a ratio of 0.5 and a height of 25.
        float ratio = width / prefabRectTransform.rect.width;
      
        float height = prefabRectTransform.rect.height * ratio;
        int rowCount = itemCount / columnCount;
        
        // Rounds the row count up: 10 items in 3 columns give 3 full rows, plus 1 for the leftover
        // item, so 4 rows.
        if ( itemCount % columnCount > 0)
        {
            rowCount++;
        }
      
        float scrollHeight = height * rowCount;
        containerRectTransform.offsetMin = new Vector2(containerRectTransform.offsetMin.x, -scrollHeight / 2);
        containerRectTransform.offsetMax = new Vector2(containerRectTransform.offsetMax.x, scrollHeight / 2);
        int j = 0;
        
        for ( int i = 0; i < itemCount; ++i )
        {
            // j counts rows from 1 and rises at the first item of each row; with three columns,
            // items 0 to 2 are in row 1 and item 3 starts row 2.
            if (i % columnCount == 0 )
            {
                j++;
            }
          
            GameObject newItem = Instantiate(itemPrefab) as GameObject;
            newItem.name = gameObject.name + " item at (" + i + "," + j + ")";
            newItem.transform.parent = gameObject.transform;
            RectTransform rectTransform = newItem.GetComponent<RectTransform>();

            float x = -containerRectTransform.rect.width / 2 + width * (i % columnCount);
            // Each item's bottom edge sits j item heights below the container's top, so row 1
            // spans from the top down by one height.
            float y = containerRectTransform.rect.height / 2 - height * j;
            rectTransform.offsetMin = new Vector2 ( x,y);    
          
            // The top-right corner lies one column width and one item height beyond the
            // bottom-left corner.
            x = rectTransform.offsetMin.x + width;
            y = rectTransform.offsetMin.y + height;
            rectTransform.offsetMax = new Vector2 ( x,y);
        }
    }
}
