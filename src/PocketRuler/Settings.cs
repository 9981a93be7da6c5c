/*
 * Exposes the app's user preferences as typed properties backed by IApplicationSettingsProxy. The
 * proxy is resolved from the ServiceLocator when an instance is constructed, so it must already be
 * registered. Each persisted getter first writes a default when its key is absent and then reads
 * the value back, so the default is stored on first read. Background is held only in memory and
 * chooses between two image URIs. RulerLength and InchToCm are shared static values not kept in
 * storage.
 */
using System;
using System.IO.IsolatedStorage;
using System.Windows.Resources;
using ZendaLio.Framework;
using ZendaLio.Framework.Services;

namespace PocketRuler
{
    public class Settings
    {
        /// <summary>
        /// Storage keys; changing one of these strings orphans values already saved under the old
        /// key.
        /// </summary>
        private const string CM_TO_PIXELS = "CM_TO_PIXELS";
        private const string TRIAL_LIMIT = "TRIAL_LIMIT";
        private const string TOP_RULLER_TYPE = "TOP_RULLER_TYPE";
        private const string BOTTOM_RULLER_TYPE = "BOTTOM_RULLER_TYPE";

        public const float InchToCm = 2.54f;

        /// <summary>
        /// Stored through the proxy as the enum; its zero member Centimeters is also what
        /// TryGetValue yields on a missing key or a failure.
        /// </summary>
        public enum RulerType : int
        {
            Centimeters = 0,
            Inches,
        }

        private readonly IApplicationSettingsProxy _settings;
        /// <summary>
        /// Plain flag with no logic here; setting Background does not change it.
        /// </summary>
        public bool BackgroundChanged = false;

        private string bg = "silver";

        public Settings()
        {
            _settings = ServiceLocator.GetInstance<IApplicationSettingsProxy>();
        }

        public float CmToPixels
        {
            get
            {
                // If storage fails, the default is never stored and the getter returns 0 rather
                // than 92.3.
                if (!_settings.HasValue(CM_TO_PIXELS))
                {
                    _settings.TryStoreValue<float>(CM_TO_PIXELS, 92.3f);
                }
                return _settings.TryGetValue<float>(CM_TO_PIXELS);
            }
            set
            {
                _settings.TryStoreValue<float>(CM_TO_PIXELS, value);
            }
        }

        public int TrialLimit
        {
            get
            {
                if (!_settings.HasValue(TRIAL_LIMIT))
                {
                    // Same pattern: a fresh store reads 20, a failing store reads 0.
                    _settings.TryStoreValue<int>(TRIAL_LIMIT, 20);
                }
                return _settings.TryGetValue<int>(TRIAL_LIMIT);
            }
            set
            {
                _settings.TryStoreValue<int>(TRIAL_LIMIT, value);
            }
        }

        public static int RulerLength = 20;

        public RulerType TopRulerType
        {
            get
            {
                if (!_settings.HasValue(TOP_RULLER_TYPE))
                {
                    _settings.TryStoreValue<RulerType>(TOP_RULLER_TYPE, RulerType.Centimeters);
                }
                return _settings.TryGetValue<RulerType>(TOP_RULLER_TYPE);
            }
            set
            {
                _settings.TryStoreValue<RulerType>(TOP_RULLER_TYPE, value);
            }
        }

        public RulerType BottomRulerType
        {
            get
            {
                if (!_settings.HasValue(BOTTOM_RULLER_TYPE))
                {
                    // Bottom defaults to Inches, unlike the top's Centimeters; on a failing store
                    // both read as Centimeters.
                    _settings.TryStoreValue<RulerType>(BOTTOM_RULLER_TYPE, RulerType.Inches);
                }
                return _settings.TryGetValue<RulerType>(BOTTOM_RULLER_TYPE);
            }
            set
            {
                _settings.TryStoreValue<RulerType>(BOTTOM_RULLER_TYPE, value);
            }
        }

        /// <summary>
        /// Not persisted: each new Settings instance starts at silver.
        /// </summary>
        public String Background
        {
            get
            {
                return bg;
            }
            set
            {
                bg = value;
            }
        }

        public Uri BackgroundUri
        {
            get
            {
                // Case-insensitive match on gold; any other value, including an unknown name,
                // yields the silver image. A null Background throws NullReferenceException here.
                if (Background.Equals("gold", StringComparison.OrdinalIgnoreCase))
                {
                    return new Uri("/PocketRuler;component/Resources/Images/bg_gold.jpg", UriKind.Relative);

                } else
                {
                    return new Uri("/PocketRuler;component/Resources/Images/bg_silver.jpg", UriKind.Relative);
                }
            }
        }
    }
}
