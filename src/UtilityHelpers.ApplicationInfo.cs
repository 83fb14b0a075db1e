using System;
using System.Reflection;
using System.Net;
using System.Xml.Linq;
using System.IO;

static partial class UtilityHelpers
{
    public static class ApplicationInfo
    {
        /// <summary>
        /// GetCallingAssembly resolves to the assembly whose code invoked this getter, so the
        /// version reported depends on the caller and not on this helper's own assembly.
        /// </summary>
        public static Version AssemblyVersion => Assembly.GetCallingAssembly().GetName().Version;

        public static string AssemblyTitle
        {
            get
            {
                // Both the inherit flag and the array index come from ResourceAccessor, so which
                // attribute is read is decided by those stored values.
                object[] customAttributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyTitleAttribute), inherit: ResourceAccessor.GetInt(0) != 0);
                if (customAttributes.Length > 0)
                {
                    AssemblyTitleAttribute assemblyTitleAttribute = (AssemblyTitleAttribute)customAttributes[ResourceAccessor.GetInt(0)];
                    // A title is used only when it is longer than ResourceAccessor.GetInt(0);
                    // otherwise control falls through to the file-name fallback.
                    if (assemblyTitleAttribute.Title.Length > ResourceAccessor.GetInt(0))
                    {
                        return assemblyTitleAttribute.Title;
                    }
                }
                // The fallback reads the executing assembly, which is the one holding this helper
                // class, not the caller's. CodeBase is a URI string, so
                // GetFileNameWithoutExtension keeps its last segment without the extension.
                return Path.GetFileNameWithoutExtension(Assembly.GetExecutingAssembly().CodeBase);
            }
        }

        public static string AssemblyProduct
        {
            get
            {
                object[] customAttributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), inherit: ResourceAccessor.GetInt(0) != 0);
                if (customAttributes.Length != 0)
                {
                    return ((AssemblyProductAttribute)customAttributes[ResourceAccessor.GetInt(0)]).Product;
                }
                return "";
            }
        }

        public static string Description
        {
            get
            {
                object[] customAttributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyDescriptionAttribute), inherit: ResourceAccessor.GetInt(0) != 0);
                if (customAttributes.Length != 0)
                {
                    return ((AssemblyDescriptionAttribute)customAttributes[ResourceAccessor.GetInt(0)]).Description;
                }
                return "";
            }
        }

        public static string AssemblyCopyright
        {
            get
            {
                object[] customAttributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), inherit: ResourceAccessor.GetInt(0) != 0);
                if (customAttributes.Length != 0)
                {
                    return ((AssemblyCopyrightAttribute)customAttributes[ResourceAccessor.GetInt(0)]).Copyright;
                }
                return "";
            }
        }

        public static string AssemblyCompany
        {
            get
            {
                object[] customAttributes = Assembly.GetCallingAssembly().GetCustomAttributes(typeof(AssemblyCompanyAttribute), inherit: ResourceAccessor.GetInt(0) != 0);
                if (customAttributes.Length != 0)
                {
                    return ((AssemblyCompanyAttribute)customAttributes[ResourceAccessor.GetInt(0)]).Company;
                }
                return "";
            }
        }

        /// <summary>
        /// The result is one of three kinds of string: the attribute value, an exception message
        /// when loading or walking the XML fails, or a fixed resource string when the connectivity
        /// probe fails. Callers cannot tell an error from a version by type alone.
        /// </summary>
        public static string GetRemoteVersion()
        {
            string result = "";
            if (IsInternetAvailable())
            {
                try
                {
                    // XDocument.Elements yields the root only if its name matches, and two more
                    // levels are walked below it. Each matching leaf overwrites result, so the
                    // last one in document order wins, and the initial empty string is returned
                    // when nothing matches. A matching leaf without the attribute makes .Value
                    // throw, and the catch returns that exception's message.
                    foreach (XElement item in XDocument.Load(StringResources.GetString(7238)).Elements(StringResources.GetString(7610)))
                    {
                        foreach (XElement item2 in item.Elements(StringResources.GetString(7605)))
                        {
                            foreach (XElement item3 in item2.Elements(StringResources.GetString(7562)))
                            {
                                result = item3.Attribute(StringResources.GetString(7554)).Value;
                            }
                        }
                    }
                    return result;
                }
                catch (Exception ex)
                {
                    return ex.Message;
                }
            }
            return StringResources.GetString(7577);
        }

        /// <summary>
        /// Connectivity is judged by whether OpenRead on a resource-string address returns a
        /// stream. The stream is disposed without reading, and any exception, such as a
        /// name-resolution or HTTP error, lands in the catch, which returns the other value.
        /// </summary>
        public static bool IsInternetAvailable()
        {
            try
            {
                using (WebClient webClient = new WebClient())
                {
                    using (webClient.OpenRead(StringResources.GetString(7569)))
                    {
                        return ResourceAccessor.GetInt(1) != 0;
                    }
                }
            }
            catch
            {
                return ResourceAccessor.GetInt(0) != 0;
            }
        }
    }
}
