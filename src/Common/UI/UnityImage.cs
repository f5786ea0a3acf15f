/*
 * Wraps a UI Image whose sprite can be set by resource name or directly. ImageName loads sprites
 * through the ResourceFactory cache and hides the whole object when the name is empty. The
 * parameterless constructor builds a fresh, unparented "NewImage" object with a RectTransform and
 * an Image.
 */
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace PelroNia.Common.UI
{
    public class UnityImage : UnityControl
    {
        private readonly Image image;
        private string imageName;

        public string ImageName
        {
            get
            {
                return imageName;
            }
            set
            {
                SetImageName(value);
            }
        }

        /// <summary>
        /// Records the sprite's own name as ImageName, so ImageName then reports that name rather
        /// than a resource path.
        /// </summary>
        public Sprite Sprite
        {
            get
            {
                return image.sprite;
            }
            set
            {
                image.sprite = value;
                imageName = value.name;
            }
        }

        public Color Color
        {
            get
            {
                return image.color;
            }
            set
            {
                image.color = value;
            }
        }

        /// <summary>
        /// The object is created at the scene root with no parent.
        /// </summary>
        private static GameObject CreateControl(string name)
        {
            var gameObject = new GameObject(name);
            gameObject.AddComponent<RectTransform>();
            gameObject.AddComponent<Image>();
            return gameObject;
        }

        public UnityImage(GameObject gameObject)
            : base(gameObject)
        {
            image = GameObject.GetComponent<Image>();
        }

        public UnityImage(string controlPath)
            : base(controlPath)
        {
            image = GameObject.GetComponent<Image>();
        }

        public UnityImage()
            : this(CreateControl("NewImage"))
        {
            image = GameObject.GetComponent<Image>();
        }

        public new UnityImage Clone()
        {
            var newGameObject = Object.Instantiate(GameObject);
            return new UnityImage(newGameObject);
        }

        /// <summary>
        /// Null or empty disables the Image and deactivates its object. Any other name loads the
        /// sprite by that resource name and shows the object again, so a name set after an empty
        /// one makes it reappear.
        /// </summary>
        private void SetImageName(string value)
        {
            imageName = value;
            if (string.IsNullOrEmpty(imageName))
            {
                image.enabled = false;
                image.gameObject.SetActive(false);
            }
            else
            {
                image.sprite = ResourceFactory.Load<Sprite>(imageName);
                image.enabled = true;
                image.gameObject.SetActive(true);
            }
        }
    }
}
