/*
 * Provides typed, read-only access to localized strings stored in the assembly's embedded
 * resources. One static ResourceManager is created the first time it is needed and then reused by
 * every string property. Each property passes its own name as the lookup key, together with the
 * shared culture field, so all lookups follow one culture setting. While that culture is null, the
 * manager resolves strings for the calling thread's CurrentUICulture and falls back through parent
 * cultures to the neutral resources.
 */
namespace Ipc600
{
    namespace Properties
    {
        /// <summary>
        /// Every member is static and the constructor has no body, so callers reach the strings
        /// through the class name and never need an instance.
        /// </summary>
        [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
        [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
        internal class Resources
        {
            /// <summary>
            /// Stays null until ResourceManager is first read; after that it holds the single
            /// instance that every property lookup goes through.
            /// </summary>
            private static global::System.Resources.ResourceManager resourceMan;
            /// <summary>
            /// Passed as the culture argument to every GetString call; its default of null makes
            /// ResourceManager use the current thread's CurrentUICulture instead of a fixed
            /// culture.
            /// </summary>
            private static global::System.Globalization.CultureInfo resourceCulture;

            /// <summary>
            /// Does nothing; all state lives in the two static fields.
            /// </summary>
            internal Resources()
            {
            }
            /// <summary>
            ///   Returns the cached ResourceManager instance used by this class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Resources.ResourceManager ResourceManager
            {
                get
                {
                    // Creation is deferred to the first read, so no resource work happens until a
                    // string is actually requested.
                    if (object.ReferenceEquals(resourceMan, null))
                    {
                        // The base name "Ipc600.Resources" and this class's assembly together
                        // select the embedded resource set; if no matching resources can be found
                        // at all, GetString throws MissingManifestResourceException instead of
                        // returning null.
                        global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Ipc600.Resources", typeof(Resources).Assembly);
                        // No lock is taken, so two threads reading at the same moment may each
                        // build a manager; both use the same base name and assembly, and later
                        // reads return whichever one was stored.
                        resourceMan = temp;
                    }
                    return resourceMan;
                }
            }
            /// <summary>
            ///   Overrides the current thread's CurrentUICulture property for all
            ///   resource lookups using this strongly typed resource class.
            /// </summary>
            [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
            internal static global::System.Globalization.CultureInfo ResourceCulture
            {
                get
                {
                    // Returns null unless a caller has assigned a culture.
                    return resourceCulture;
                }
                set
                {
                    // The field is static, so the new culture applies to every later lookup on
                    // every thread, not only the caller's; assigning null restores lookups by each
                    // thread's CurrentUICulture.
                    resourceCulture = value;
                }
            }

            internal static string AckUpdateSuccessful
            {
                get
                {
                    // The key is the property name as a literal; GetString returns null when
                    // neither the chosen culture nor any fallback culture defines this key.
                    return ResourceManager.GetString("AckUpdateSuccessful", resourceCulture);
                }
            }

            internal static string And
            {
                get
                {
                    // Nothing is cached per property, so each read asks the manager again and
                    // picks up any change made to ResourceCulture since the last read.
                    return ResourceManager.GetString("And", resourceCulture);
                }
            }

            internal static string ButtonStartFree
            {
                get
                {
                    return ResourceManager.GetString("ButtonStartFree", resourceCulture);
                }
            }

            internal static string ConfigurationHeader
            {
                get
                {
                    return ResourceManager.GetString("ConfigurationHeader", resourceCulture);
                }
            }

            internal static string ErrorHighLowRange
            {
                get
                {
                    // Lookup walks from the specific culture to its parent and then to the neutral
                    // resources; for example, with culture de-AT and only a de entry present, the
                    // de text is returned.
                    return ResourceManager.GetString("ErrorHighLowRange", resourceCulture);
                }
            }

            internal static string HelpFile
            {
                get
                {
                    return ResourceManager.GetString("HelpFile", resourceCulture);
                }
            }

            internal static string InformationLoadCell
            {
                get
                {
                    // The three InformationLoadCell properties are separate keys, so each resource
                    // file must define each key on its own; a missing one yields null rather than
                    // the text of another.
                    return ResourceManager.GetString("InformationLoadCell", resourceCulture);
                }
            }

            internal static string InformationLoadCellChecked
            {
                get
                {
                    return ResourceManager.GetString("InformationLoadCellChecked", resourceCulture);
                }
            }

            internal static string InformationLoadCellUnchecked
            {
                get
                {
                    return ResourceManager.GetString("InformationLoadCellUnchecked", resourceCulture);
                }
            }

            internal static string InvalidLicense
            {
                get
                {
                    return ResourceManager.GetString("InvalidLicense", resourceCulture);
                }
            }

            internal static string NonExistInstruction
            {
                get
                {
                    return ResourceManager.GetString("NonExistInstruction", resourceCulture);
                }
            }

            internal static string PressStart
            {
                get
                {
                    return ResourceManager.GetString("PressStart", resourceCulture);
                }
            }

            internal static string ReportApplicationInfo
            {
                get
                {
                    // If the key in the resource file is renamed, this literal must change to
                    // match, because nothing links the property to the entry except the identical
                    // string.
                    return ResourceManager.GetString("ReportApplicationInfo", resourceCulture);
                }
            }

            internal static string ReportCoefficientNumber
            {
                get
                {
                    return ResourceManager.GetString("ReportCoefficientNumber", resourceCulture);
                }
            }

            internal static string ReportDateTime
            {
                get
                {
                    return ResourceManager.GetString("ReportDateTime", resourceCulture);
                }
            }

            internal static string ReportGenerateError
            {
                get
                {
                    return ResourceManager.GetString("ReportGenerateError", resourceCulture);
                }
            }

            internal static string ReportKResultOK
            {
                get
                {
                    return ResourceManager.GetString("ReportKResultOK", resourceCulture);
                }
            }

            internal static string ReportMeas
            {
                get
                {
                    return ResourceManager.GetString("ReportMeas", resourceCulture);
                }
            }

            internal static string ReportNote
            {
                get
                {
                    return ResourceManager.GetString("ReportNote", resourceCulture);
                }
            }

            internal static string ReportProgramm
            {
                get
                {
                    return ResourceManager.GetString("ReportProgramm", resourceCulture);
                }
            }

            internal static string ReportProgrammAdress
            {
                get
                {
                    // Keys are matched exactly as written here, including their spelling, so this
                    // literal must stay the same as the entry's name in every culture's resource
                    // file.
                    return ResourceManager.GetString("ReportProgrammAdress", resourceCulture);
                }
            }

            internal static string ReportProgrammDeviceCode
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammDeviceCode", resourceCulture);
                }
            }

            internal static string ReportProgrammManufacturer
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammManufacturer", resourceCulture);
                }
            }

            internal static string ReportProgrammMeasuredValue
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammMeasuredValue", resourceCulture);
                }
            }

            internal static string ReportProgrammNewCode
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammNewCode", resourceCulture);
                }
            }

            internal static string ReportProgrammOldModel
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammOldModel", resourceCulture);
                }
            }

            internal static string ReportProgrammOrcode
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammOrcode", resourceCulture);
                }
            }

            internal static string ReportProgrammParameter
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammParameter", resourceCulture);
                }
            }

            internal static string ReportProgrammSerialNumber
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammSerialNumber", resourceCulture);
                }
            }

            internal static string ReportProgrammTolerance
            {
                get
                {
                    return ResourceManager.GetString("ReportProgrammTolerance", resourceCulture);
                }
            }

            internal static string ReportReleaseInfo
            {
                get
                {
                    return ResourceManager.GetString("ReportReleaseInfo", resourceCulture);
                }
            }

            internal static string ReportResult
            {
                get
                {
                    return ResourceManager.GetString("ReportResult", resourceCulture);
                }
            }

            internal static string ReportTPLA
            {
                get
                {
                    // ReportTPLA and ReportTPLB read two distinct keys, and each returns only its
                    // own entry.
                    return ResourceManager.GetString("ReportTPLA", resourceCulture);
                }
            }

            internal static string ReportTPLB
            {
                get
                {
                    return ResourceManager.GetString("ReportTPLB", resourceCulture);
                }
            }

            internal static string ValueShouldLiesBetween
            {
                get
                {
                    // The value comes back exactly as stored, so any placeholders it holds are
                    // filled in by the caller, not here.
                    return ResourceManager.GetString("ValueShouldLiesBetween", resourceCulture);
                }
            }

            internal static string Warning
            {
                get
                {
                    // ResourceManager.GetString can be called from several threads at once, so
                    // every property can be read concurrently once the manager exists.
                    return ResourceManager.GetString("Warning", resourceCulture);
                }
            }
        }
    }
}
