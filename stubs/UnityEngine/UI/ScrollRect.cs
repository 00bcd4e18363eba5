// Stand-in for UnityEngine.UI.ScrollRect (Unity UI): the scroll position is where the content sits inside the viewport; velocity coasts and slows down each frame.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class ScrollRect : UIBehaviour
    {
        [SerializeField] RectTransform m_Content;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] bool m_Inertia = true;
        [SerializeField] float m_DecelerationRate = 0.135f;
        [SerializeField] RectTransform m_Viewport;
        Vector2 m_Velocity;

        public RectTransform content { get { return m_Content; } set { m_Content = value; } }

        RectTransform viewRect { get { return m_Viewport != null ? m_Viewport : (RectTransform)transform; } }

        /// <summary>How far the content reaches past the view along each axis.</summary>
        Vector2 Hidden()
        {
            if (m_Content == null) return Vector2.zero;
            var c = m_Content.rect.size;
            var v = viewRect.rect.size;
            return new Vector2(c.x - v.x, c.y - v.y);
        }

        // The content is laid out from the view's top-left corner: x = 0 shows its left edge
        // (normalized 0), y = 0 shows its top edge (normalized 1); scrolling moves it left and up.
        public float horizontalNormalizedPosition
        {
            get
            {
                var hidden = Hidden().x;
                if (m_Content == null || hidden <= 0f) return 0f;
                return -m_Content.anchoredPosition.x / hidden;
            }
            set { SetNormalizedPosition(value, 0); }
        }

        public float verticalNormalizedPosition
        {
            get
            {
                var hidden = Hidden().y;
                if (m_Content == null || hidden <= 0f) return 0f;
                return 1f - m_Content.anchoredPosition.y / hidden;
            }
            set { SetNormalizedPosition(value, 1); }
        }

        public Vector2 normalizedPosition
        {
            get { return new Vector2(horizontalNormalizedPosition, verticalNormalizedPosition); }
            set
            {
                SetNormalizedPosition(value.x, 0);
                SetNormalizedPosition(value.y, 1);
            }
        }

        protected virtual void SetNormalizedPosition(float value, int axis)
        {
            if (m_Content == null) return;
            var hidden = Mathf.Max(0f, axis == 0 ? Hidden().x : Hidden().y);
            var pos = m_Content.anchoredPosition;
            if (axis == 0) pos.x = -value * hidden;
            else pos.y = (1f - value) * hidden;
            m_Content.anchoredPosition = pos;
        }

        protected virtual void LateUpdate()
        {
            if (m_Content == null || m_Velocity == Vector2.zero) return;
            var dt = Time.unscaledDeltaTime;
            var pos = m_Content.anchoredPosition;
            if (!m_Horizontal) m_Velocity.x = 0f;
            if (!m_Vertical) m_Velocity.y = 0f;
            pos += m_Velocity * dt;
            if (m_Inertia)
            {
                m_Velocity *= Mathf.Pow(m_DecelerationRate, dt);
                if (Mathf.Abs(m_Velocity.x) < 1f) m_Velocity.x = 0f;
                if (Mathf.Abs(m_Velocity.y) < 1f) m_Velocity.y = 0f;
            }
            else
            {
                m_Velocity = Vector2.zero;
            }
            // Keep the content within its scroll range.
            var hidden = Hidden();
            pos.x = Mathf.Clamp(pos.x, -Mathf.Max(0f, hidden.x), 0f);
            pos.y = Mathf.Clamp(pos.y, 0f, Mathf.Max(0f, hidden.y));
            m_Content.anchoredPosition = pos;
        }
    }
}
