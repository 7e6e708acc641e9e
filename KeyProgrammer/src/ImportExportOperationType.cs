/*
 * Lists the two directions of an operation: import and export.
 */
namespace KeyProgrammer
{
    enum ImportExportOperationType
    {
        Import,
        Export
    }
}
