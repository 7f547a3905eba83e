/*
 * Declares shared signatures and choice sets for storage code: callback delegate types for load,
 * save, delete, file-exists and file-list completion, a FileAction that works on a Stream, and
 * enums for prompt states and event responses.
 */
using System.IO;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.GamerServices;
namespace EasyStorage {
public delegate void GetFilesCompletedEventHandler (object sender, GetFilesCompletedEventArgs args);
public enum Language
{
/// <summary>
/// Numbers are set explicitly, so reordering these members keeps each one's value.
/// </summary>
German = 0, Spanish = 1, French = 2, Italian = 3, Japanese = 4, English = 5} ;
public delegate void LoadCompletedEventHandler (object sender, FileActionCompletedEventArgs args);
public delegate void SaveCompletedEventHandler (object sender, FileActionCompletedEventArgs args);
public delegate void FileExistsCompletedEventHandler (object sender, FileExistsCompletedEventArgs args);
public delegate void DeleteCompletedEventHandler (object sender, FileActionCompletedEventArgs args);
public delegate void FileAction (Stream stream);
enum SaveDevicePromptState
{
None = 0, ShowSelector = 1, PromptForCanceled = 2, ForceCanceledReselection = 3, PromptForDisconnected = 4, ForceDisconnectedReselection = 5} ;
enum SaveOperation
{
Save = 0} ;
public enum SaveDeviceEventResponse
{
/// <summary>
/// Each member is one more than the last, so Nothing, Prompt and Force are 0, 1 and 2.
/// </summary>
Nothing = (0), Prompt = (Nothing + 1), Force = (Prompt + 1)} ;
}
