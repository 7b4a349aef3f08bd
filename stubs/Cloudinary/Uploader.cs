// Stand-in for the image-hosting client (namespace Cloudinary) that DorteNex's
// AlbeVikCallApi.CloudinaryImageUpload calls: only the members it calls. An upload keeps a copy of
// the file under <temp>/cloudinary/<cloud name>/ (or CLOUDINARY_STORE when set), named by its
// public id, and answers the file URL of that copy. An account without name, key or secret is
// refused, as the service refuses an unsigned upload.
using System;
using System.IO;

namespace Cloudinary
{
    public class AccountConfiguration
    {
        public AccountConfiguration(string cloudName, string apiKey, string apiSecret)
        {
            CloudName = cloudName;
            ApiKey = apiKey;
            ApiSecret = apiSecret;
        }

        public string CloudName { get; private set; }
        public string ApiKey { get; private set; }
        public string ApiSecret { get; private set; }
    }

    public class UploadInformation
    {
        public UploadInformation(string fileName, Stream stream)
        {
            FileName = fileName;
            Stream = stream;
        }

        public string FileName { get; private set; }
        public Stream Stream { get; private set; }
        public string PublicId { get; set; }
    }

    public class UploadResult
    {
        public string Url { get; set; }
    }

    public class Uploader
    {
        private readonly AccountConfiguration account;

        public Uploader(AccountConfiguration account)
        {
            this.account = account;
        }

        public UploadResult Upload(UploadInformation info)
        {
            if (string.IsNullOrEmpty(account.CloudName) || string.IsNullOrEmpty(account.ApiKey) || string.IsNullOrEmpty(account.ApiSecret))
                throw new InvalidOperationException("Upload refused: cloud name, API key and API secret are required");
            string store = Environment.GetEnvironmentVariable("CLOUDINARY_STORE");
            if (string.IsNullOrEmpty(store))
                store = Path.Combine(Path.GetTempPath(), "cloudinary");
            string folder = Path.Combine(store, account.CloudName);
            Directory.CreateDirectory(folder);
            string id = string.IsNullOrEmpty(info.PublicId) ? Path.GetFileNameWithoutExtension(info.FileName) : info.PublicId;
            string target = Path.Combine(folder, id + Path.GetExtension(info.FileName));
            using (var file = File.Create(target))
                info.Stream.CopyTo(file);
            return new UploadResult { Url = new Uri(target).AbsoluteUri };
        }
    }
}
