namespace Nano3ProtectionChangePassword.Properties {
    /// <summary>
    ///  Référencement des chaînes localisées.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "2.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class Resources {
        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Resources() {
        }

        /// <summary>
        ///  Retourne l'instance de ResourceManager mise en cache utilisée par cette classe.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager {
            get {
                if ((object.ReferenceEquals(resourceMan, null))) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Nano3ProtectionChangePassword.Properties.Resources", typeof(Resources).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///  Remplace la propriété CurrentUICulture du thread actuel pour toutes
        ///  les recherches de ressources à l'aide de cette classe de ressource fortement typée.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///  Recherche une chaîne localisée semblable à Incorrect Protection Pin Password Format. This Password format is incorrect. The expected password format only contains 4 digits in the range [0, 9].
        /// </summary>
        internal static string currentPswFormatError {
            get {
                return ResourceManager.GetString("currentPswFormatError", resourceCulture);
            }
        }

        /// <summary>
        ///  Recherche une chaîne localisée semblable à Incorrect Protection Pin New Password Confirmation. New password confirmation is different from the new password. Repeat Pin Password.
        /// </summary>
        internal static string newPswDiffError {
            get {
                return ResourceManager.GetString("newPswDiffError", resourceCulture);
            }
        }

        /// <summary>
        ///  Recherche une chaîne localisée semblable à Incorrect Protection Pin New Password Format. This password format is incorrect. The expected password format only contains 4 digits in the range [0, 9].
        /// </summary>
        internal static string newPswFormatError {
            get {
                return ResourceManager.GetString("newPswFormatError", resourceCulture);
            }
        }

        /// <summary>
        ///  Recherche une chaîne localisée semblable à Protection password has been changed successfully..
        /// </summary>
        internal static string PROTECTION_PASSWORD_CHANGE_SUCCESSFULL {
            get {
                return ResourceManager.GetString("PROTECTION_PASSWORD_CHANGE_SUCCESSFULL", resourceCulture);
            }
        }

        /// <summary>
        ///  Recherche une chaîne localisée semblable à Protection password deletion failed!.
        /// </summary>
        internal static string PROTECTION_PASSWORD_DELETION_FAILED {
            get {
                return ResourceManager.GetString("PROTECTION_PASSWORD_DELETION_FAILED", resourceCulture);
            }
        }

        /// <summary>
        ///  Recherche une chaîne localisée semblable à The password you have entered had been recorded is different. Please enter it again..
        /// </summary>
        internal static string tapedPswDiffError {
            get {
                return ResourceManager.GetString("tapedPswDiffError", resourceCulture);
            }
        }

        /// <summary>
        ///  Recherche une chaîne localisée semblable à Change Pin Password.
        /// </summary>
        internal static string TITLE_DIALOG_BOX {
            get {
                return ResourceManager.GetString("TITLE_DIALOG_BOX", resourceCulture);
            }
        }
    }
}
