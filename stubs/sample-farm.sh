#!/usr/bin/env bash
# Lays out a sample farm for the SharePoint stand-in (stubs/Microsoft.SharePoint) in the folder given:
# one site with the four lists the program reads, items dated relative to today, some in the last
# six months and some before, in Y2017 folders and one outside them.
set -euo pipefail
farm=${1:?usage: sample-farm.sh FOLDER}
recent=$(date -u -d '-1 month' +%Y-%m-%dT%H:%M:%SZ)
old=$(date -u -d '-1 year' +%Y-%m-%dT%H:%M:%SZ)

item() # LIST/FOLDER ID FIELD=VALUE...
{
    local folder="$farm/hanoi/Lists/$1" id=$2
    shift 2
    mkdir -p "$folder"
    printf '%s\n' "Title=Document $id" "$@" > "$folder/${id}_.000"
}

item Doc_DocumentIn/Y2017/T01 1 "PromulgateDate=$recent"
item Doc_DocumentIn/Y2017/T01 2 "PromulgateDate=$old"
item Doc_DocumentIn/Y2016 3 "PromulgateDate=$recent"
item Doc_DocumentInSendHistory/Y2017 4 "Created=$recent"
item Doc_DocumentInSendHistory/Y2017 5 "Created=$old"
item Doc_DocumentDirection/Y2017 6 "Created=$recent"
item Doc_DocumentDirection/Y2017 7 "Created=$old"
item Doc_DocumentInUserView/Y2017 8 "Created=$recent" "Employee=12;#Nguyen Van An"
item Doc_DocumentInUserView/Y2017 9 "Created=$recent"
item Doc_DocumentInUserView/Y2017 10 "Created=$old" "Employee=12;#Nguyen Van An"
