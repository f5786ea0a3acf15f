/*
 * Wraps a newly created Unity GameObject. It tracks a logical parent alongside the transform
 * hierarchy and exposes the object's name, transform and destruction.
 */
namespace PelroNia.Common.Data.Objects
{
    using UnityEngine;

    public class WorldObject
    {
        public WorldObject(string name)
        {
            this.GameObject = new GameObject(name);
        }

        /// <summary>
        /// Unity's overloaded equality reports a destroyed GameObject as null, so this becomes true
        /// once destruction completes.
        /// </summary>
        public bool HasBeenDestroyed => this.GameObject == null;

        public WorldObject Parent { get; private set; }

        public Transform Transform => this.GameObject.transform;

        public string Name
        {
            get { return this.GameObject.name; }
            set { this.GameObject.name = value; }
        }

        protected GameObject GameObject { get; }

        public void SetParent(WorldObject worldObject, bool keepWorldPosition = false)
        {
            this.Parent = worldObject;
            // worldObject must be non-null; use ClearParent to detach instead.
            this.Transform.SetParent(worldObject.Transform, keepWorldPosition);
        }

        public void ClearParent()
        {
            this.Parent = null;
            this.Transform.SetParent(null);
        }

        public void Destroy()
        {
            // Unity's Destroy takes effect at the end of the frame, so HasBeenDestroyed stays
            // false until then.
            if (this.GameObject != null)
            {
                Object.Destroy(this.GameObject);
            }
        }
    }
}
