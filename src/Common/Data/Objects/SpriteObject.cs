/*
 * A WorldObject that owns a SpriteRenderer added at construction. Setting SpriteName loads the
 * sprite through ResourceFactory, and Layer reads and writes the renderer's sorting order.
 */
namespace PelroNia.Common.Data.Objects
{
    using UnityEngine;

    public class SpriteObject : WorldObject
    {
        private string spriteName;

        public SpriteObject(string name)
            : base(name)
        {
            this.SpriteRenderer = this.GameObject.AddComponent<SpriteRenderer>();
        }

        public string SpriteName
        {
            get { return this.spriteName; }
            set { this.SetSpriteName(value); }
        }

        public int Layer
        {
            // Higher sortingOrder values draw over lower ones.
            get { return this.SpriteRenderer.sortingOrder; }
            set { this.SpriteRenderer.sortingOrder = value; }
        }

        protected SpriteRenderer SpriteRenderer { get; }

        private void SetSpriteName(string value)
        {
            // Assigning the current name again skips the resource load.
            if (this.spriteName == value)
            {
                return;
            }

            this.spriteName = value;
            this.SpriteRenderer.sprite = ResourceFactory.Load<Sprite>(value);
        }
    }
}
