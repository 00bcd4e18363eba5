using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A list view that reuses its rows: each time it is enabled, one row a data item is set up from the
/// element prefab, and rows left over are hidden.
/// </summary>
public abstract class PooledScrollRect<TData, TElement> : MonoBehaviour where TElement : PooledScrollRectElement<TData>
{
    public List<TData> _scrollListData = new List<TData>();

    [SerializeField] protected TElement elementPrefab;
    [SerializeField] protected RectTransform content;

    private readonly List<TElement> _rows = new List<TElement>();

    protected virtual void Awake()
    {
        elementPrefab.gameObject.SetActive(false);
    }

    protected virtual void OnEnable()
    {
        for (int i = 0; i < _scrollListData.Count; i++)
        {
            if (i == _rows.Count)
            {
                var row = Instantiate(elementPrefab);
                row.transform.SetParent(content, false);
                _rows.Add(row);
            }
            _rows[i].gameObject.SetActive(true);
            _rows[i].Setup(i, _scrollListData);
        }

        for (int i = _scrollListData.Count; i < _rows.Count; i++)
        {
            _rows[i].gameObject.SetActive(false);
        }
    }
}
