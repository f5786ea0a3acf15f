/*
 * Hooks a listener in Awake so each click on the attached Button plays the button-press sound
 * effect.
 */
namespace PelroNia.Rockcrash.Behaviour
{
	using Prototype;
	using UnityEngine;
	using UnityEngine.UI;

	[RequireComponent(typeof(Button))]
	public class ButtonStyle : MonoBehaviour
	{
		public void Awake()
		{
			var button = GetComponent<Button>();
			button.onClick.AddListener(Clicked);
		}

		private void Clicked()
		{
			AudioManager.PlaySFX("Audio/SFX/Button-Press", 1f);
		}
	}
}
