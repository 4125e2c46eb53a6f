/*
 * Lists the three file kinds a pipe file can be: Excel, CSV or TXT.
 */
namespace VelveLor.Pipes
{
    public enum PipeFileType
{
    Excel,
    CSV,
    TXT
}
}
