using UnityEngine;

namespace BuyerHighlight
{
    /// <summary>
    /// Entry point of Requested Highlighting.
    /// The settings live in HighlightSettings; this type owns only the Init/OnEnable/
    /// OnDisable lifecycle, the persistent controller object, and the game-options entry.
    /// </summary>
    public sealed class ModEntry : IMod
    {
        private HighlightSettings settings;
        private string modId;
        private string modName;
        private GameObject controllerObject;

        public void Init(ModManifest manifest)
        {
            Translations.UseStartupLanguage();
            modId = manifest.ID;
            modName = manifest.Name;
            settings = new HighlightSettings(ModConfig.For(modId));
        }

        public void OnEnable()
        {
            // A repeated OnEnable keeps the existing controller.
            if (controllerObject != null) return;

            controllerObject = new GameObject("BuyerHighlightController");
            // Survives scene loads until OnDisable destroys it.
            Object.DontDestroyOnLoad(controllerObject);
            // Uses the settings created in Init, so Init must run first.
            controllerObject.AddComponent<HighlightController>().Initialize(settings);

            settings.ShowInGameOptions(modId, modName);
        }

        public void OnDisable()
        {
            ModHelper.RemoveGameOptions(modId);
            if (controllerObject != null)
            {
                Object.Destroy(controllerObject);
                // Cleared so a later OnEnable builds a new controller.
                controllerObject = null;
            }
        }
    }
}
