// Stand-in for the DorleNor web API: the file system (RenlaNia's FileSystem.cs). Each company has
// its own folders and files, and each user a folder of their own within it.
using RenlaNia.Enums;
using RenlaNia.RequestObjects;
using RenlaNia.ResponseObjects;
using FileUpdateAction = RenlaNia.RequestObjects.FileUpdateAction;

namespace DorleNorServer;

/// <summary>A file or folder. A folder has no Data; a user's file has the user's email.</summary>
public class StoredFile
{
    public int Id;
    public string Name, UserEmail;
    public byte[] Data;
    public int? ParentId;
    public DocumentType Type;
    public DateTime Created, Changed;

    public bool IsFolder => Data == null;
}

public partial class CompanyData
{
    public List<StoredFile> Files;

    partial void InitFiles()
    {
        Files = new List<StoredFile>();
        StoredFile invoices = AddFolder("Fakturor", DocumentType.InvoiceFolder, null);
        AddFolder("Mottagna fakturor", DocumentType.InvoiceReceivedFolder, invoices.Id);
        AddFolder("Verifikationsunderlag", DocumentType.VoucherDocumentsFolder, null);
    }

    private StoredFile AddFolder(string aName, DocumentType aType, int? aParentId)
    {
        var folder = new StoredFile { Id = NextId(), Name = aName, Type = aType, ParentId = aParentId, Created = DateTime.Now, Changed = DateTime.Now };
        Files.Add(folder);
        return folder;
    }

    /// <summary>Stores a file with Base64 content in the folder (null: the top) and returns it.</summary>
    public StoredFile AddFile(FileRequest aFile, DocumentType aType, int? aParentId, string aUserEmail)
    {
        if (aFile == null || string.IsNullOrWhiteSpace(aFile.Name))
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "A file needs a name", "Name");
        byte[] data;
        try { data = Convert.FromBase64String(aFile.Data ?? ""); }
        catch (FormatException) { throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The content of " + aFile.Name + " is not Base64", "Data"); }
        var file = new StoredFile { Id = NextId(), Name = aFile.Name, Data = data, Type = aType, ParentId = aParentId, UserEmail = aUserEmail, Created = DateTime.Now, Changed = DateTime.Now };
        Files.Add(file);
        return file;
    }

    /// <summary>Stores files sent with a voucher or an invoice in the company's folder of that type and returns their ids.</summary>
    public List<int> AddFiles(IEnumerable<FileRequest> someFiles, DocumentType aType, DocumentType aFolderType)
    {
        int? folder = Files.FirstOrDefault(f => f.IsFolder && f.Type == aFolderType && f.UserEmail == null)?.Id;
        return (someFiles ?? Enumerable.Empty<FileRequest>()).Where(f => f != null).Select(f => AddFile(f, aType, folder, null).Id).ToList();
    }

    /// <summary>The company's file or folder, or the user's own; another user's is not found.</summary>
    public StoredFile FindFile(int anId, string aUserEmail)
    {
        return Api.ById(Files.Where(f => f.UserEmail == null || string.Equals(f.UserEmail, aUserEmail, StringComparison.OrdinalIgnoreCase)), f => f.Id.ToString(), anId.ToString(), "file or folder", "Id");
    }
}

public partial class Api
{
    [Endpoint("POST", "GetFileSystem")]
    static object GetFileSystem(Call c)
    {
        UserData user = c.Store.SignIn(c.Read<LoginRequest>());
        return new FileSystemResponse
        {
            CompanyDocuments = c.Company.Files.Where(f => f.UserEmail == null).ToDictionary(f => f.Id.ToString(), f => ToDocument(c.Company, f)),
            UserDocuments = c.Company.Files.Where(f => string.Equals(f.UserEmail, user.Email, StringComparison.OrdinalIgnoreCase)).ToDictionary(f => f.Id.ToString(), f => ToDocument(c.Company, f))
        };
    }

    /// <summary>Stores the files in the folder ParentId, else in the folder of type ParentDocument, else at the top.</summary>
    [Endpoint("POST", "UploadFiles")]
    static object UploadFiles(Call c)
    {
        var request = c.Read<FileUploadRequests>();
        UserData user = c.Store.SignIn(request.Login);
        string owner = request.UserFolder ? user.Email : null;
        int? parent = request.ParentId;
        if (parent != null)
        {
            StoredFile folder = c.Company.FindFile(parent.Value, user.Email);
            if (!folder.IsFolder || folder.UserEmail != owner)
                throw new ApiError(400, ErrorResponseCode.InvalidIdReference, "ParentId is not a folder of " + (owner == null ? "the company" : "the user"), "ParentId");
        }
        else if (request.ParentDocument != 0)
            parent = c.Company.Files.FirstOrDefault(f => f.IsFolder && f.Type == request.ParentDocument && f.UserEmail == owner)?.Id;
        if (request.Files == null || request.Files.Count == 0)
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "No files to upload", "Files");
        var files = request.Files.Select(f => c.Company.AddFile(f, request.UserFolder ? DocumentType.UserFile : DocumentType.CompanyFile, parent, owner)).ToList();
        return new FileUploadResponse
        {
            Files = files.Select(f => new FileResponse { Id = f.Id, Name = f.Name }).ToList(),
            UserFolder = request.UserFolder, Parentid = parent, ParentDocument = request.ParentDocument
        };
    }

    /// <summary>Renames, moves (or copies) or deletes a file or folder; a folder goes with all it holds.</summary>
    [Endpoint("PUT", "updatefile")]
    static object UpdateFile(Call c)
    {
        var request = c.Read<FileUpdateRequest>();
        UserData user = c.Store.SignIn(request.Login);
        StoredFile file = c.Company.FindFile(request.Id, user.Email);
        int id = file.Id;
        switch (request.fileUpdateAction)
        {
            case FileUpdateAction.Rename:
                if (string.IsNullOrWhiteSpace(request.Name))
                    throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "The new name is empty", "Name");
                file.Name = request.Name;
                break;
            case FileUpdateAction.Move:
                // NewParent 0 is the top of the company's folder, or of the user's for the user's own files.
                StoredFile parent = request.NewParent == 0 ? null : c.Company.FindFile(request.NewParent, user.Email);
                if (parent != null && !parent.IsFolder)
                    throw new ApiError(400, ErrorResponseCode.InvalidIdReference, "NewParent is not a folder", "NewParent");
                for (StoredFile p = parent; p != null; p = p.ParentId == null ? null : c.Company.FindFile(p.ParentId.Value, user.Email))
                    if (p == file) throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "A folder cannot be moved into itself", "NewParent");
                if (request.IsCopy)
                {
                    if (file.IsFolder) throw new ApiError(400, ErrorResponseCode.MethodNotApplicable, "Only files can be copied", "IsCopy");
                    file = c.Company.AddFile(new FileRequest { Name = file.Name, Data = Convert.ToBase64String(file.Data) }, file.Type, null, file.UserEmail);
                    id = file.Id;
                }
                file.ParentId = parent?.Id;
                if (parent != null) MoveOwner(c.Company, file, parent.UserEmail);
                break;
            case FileUpdateAction.Delete:
                Delete(c.Company, file);
                break;
            default:
                throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "Unknown fileUpdateAction " + (int)request.fileUpdateAction, "fileUpdateAction");
        }
        file.Changed = DateTime.Now;
        return new FileUpdateResponse { Id = id, Action = (RenlaNia.Enums.FileUpdateAction)(int)request.fileUpdateAction };
    }

    [Endpoint("POST", "DownloadFiles")]
    static object DownloadFiles(Call c)
    {
        var request = c.Read<FileDownloadRequest>();
        UserData user = c.Store.SignIn(request.Login);
        if (request.Files == null || request.Files.Count == 0)
            throw new ApiError(400, ErrorResponseCode.InvalidRequestObject, "No files asked for", "Files");
        var files = new List<FileResponse>();
        foreach (int id in request.Files)
        {
            StoredFile file = c.Company.FindFile(id, user.Email);
            if (file.IsFolder) throw new ApiError(400, ErrorResponseCode.InvalidIdReference, file.Name + " is a folder", "Files");
            files.Add(new FileResponse { Id = file.Id, Name = file.Name, Data = Convert.ToBase64String(file.Data) });
        }
        return files;
    }

    private static DocumentResponse ToDocument(CompanyData aCompany, StoredFile aFile)
    {
        return new DocumentResponse
        {
            Id = aFile.Id, Name = aFile.Name, Extension = aFile.IsFolder ? "Folder" : Path.GetExtension(aFile.Name).TrimStart('.'),
            FileSize = aFile.Data?.Length ?? 0, CreateDate = aFile.Created.ToString("yyyy-MM-dd HH:mm"), LastEditFull = aFile.Changed,
            Children = aCompany.Files.Where(f => f.ParentId == aFile.Id).Select(f => f.Id.ToString()).ToList(),
            DocumentTypeAsString = aFile.Type.ToString(), ParentId = aFile.ParentId?.ToString(), Status = 1, StatusAsString = "Active"
        };
    }

    /// <summary>A file moved between the company's folder and a user's takes the owner of its new place, as does all it holds.</summary>
    private static void MoveOwner(CompanyData aCompany, StoredFile aFile, string aUserEmail)
    {
        aFile.UserEmail = aUserEmail;
        foreach (StoredFile child in aCompany.Files.Where(f => f.ParentId == aFile.Id).ToList())
            MoveOwner(aCompany, child, aUserEmail);
    }

    private static void Delete(CompanyData aCompany, StoredFile aFile)
    {
        aCompany.Files.Remove(aFile);
        foreach (StoredFile child in aCompany.Files.Where(f => f.ParentId == aFile.Id).ToList())
            Delete(aCompany, child);
    }
}
