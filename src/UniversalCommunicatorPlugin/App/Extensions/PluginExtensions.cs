/*
 * Round-trips values through XML with XmlSerializer on the static type T, and shortens the host's
 * notification and error calls by filling in the plug-in's name as the source.
 */
using Resto.Front.Api;
using System;
using System.IO;
using System.Xml.Serialization;

namespace UniversalCommunicatorPlugin.App.Extensions;

public static class PluginExtensions
{
    public static string ToXml<T>(this T value)
    {
        var writer = new StringWriter();
        new XmlSerializer(typeof(T)).Serialize(writer, value);
        return writer.ToString();
    }

    /// <summary>
    /// XmlSerializer throws InvalidOperationException when the text does not fit T.
    /// </summary>
    public static T FromXml<T>(this string xml) => (T)new XmlSerializer(typeof(T)).Deserialize(new StringReader(xml));

    internal static void AddNotificationMessage(this IOperationService operations, string message, TimeSpan timeout) => operations.AddNotificationMessage(message, "UniversalCommunicatorPlugin", timeout);

    internal static void AddErrorMessage(this IOperationService operations, string message, TimeSpan timeout) => operations.AddErrorMessage(message, "UniversalCommunicatorPlugin", timeout);
}
