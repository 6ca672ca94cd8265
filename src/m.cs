using System;
using System.IO;

/// <summary>
/// The stream filter that d and e read their hidden tables through. Nothing calls them, and the
/// filter is not part of these sources: it decodes nothing.
/// </summary>
internal static class m
{
    public static Stream ax(Stream stream) => throw new NotSupportedException();
}
