namespace PlaceholderJPush { }
